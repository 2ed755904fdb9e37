/*
 * Runs the shop floor: a timer in Update spawns a random customer prefab into the first free spot,
 * each spot tracked by a PositionInShop entry whose isTaken flag is the only shared occupancy
 * state. Customers register their order on the first free BurgerIcon through AddInfoToIcons.
 * CompareRequirements later scores a served burger against it, pays out, shows a mood icon and
 * frees both the icon and the spot. When every spot is taken, a countdown shows until the next
 * interval ends, and then the game-over page appears with the slowed time scale.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ShopManager : MonoBehaviour
{
    /// <summary>
    /// Only the first ShopManager to wake is stored; later ones do not overwrite it.
    /// </summary>
    public static ShopManager instance;

    public List<BurgerIcon> customerIcons = new List<BurgerIcon>();
    [SerializeField] public GameObject manOne, manTwo, manThree, womanOne, womanTwo, womanThree;
    public List<PositionInShop> positions = new List<PositionInShop>();
    public List<Vector3> initializePositions = new List<Vector3>();

    public int intervalTime;
    /// <summary>
    /// Starts at 10 so that, with an intervalTime of 10 or less, the first customer spawns on the
    /// very first frame.
    /// </summary>
    private float currentWaitTime = 10f;

    [SerializeField] public Sprite happy, sad, poker;
    [SerializeField] public GameObject emoticon;
    [SerializeField] public Image emoticanImage;
    private IEnumerator emoticonRoutine;

    public TextMeshProUGUI gameOverCondition;
    [SerializeField] public GameObject gameOverPage;
    public TextMeshProUGUI gameOverRating, gameOverCustomers;

    private void Awake()
    {
        if(instance == null)
        {
            instance = this;
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        // Each icon starts with a fresh ItemDetail; GetIconIndex treats an icon as free while its
        // burgerDetail.isNull is set.
        for(int i = 0; i < customerIcons.Count; i++)
        {
            customerIcons[i].burgerDetail = new ItemDetail("", true, "Customer");
        }
    }

    void SpawnCustomerCall()
    {
        int indexToGo;
        // The out index is not used here; the check only stops a spawn when no spot is free.
        if (IsAllPositionFilled(out indexToGo))
        {
            return;
        }

        SpawnCustomers();
    }

    public void AddInfoToIcons(CustomerRequirement requirement, string _name, Sprite _icon, Customer customer)
    {
        int index = GetIconIndex();
        // With no free icon the order is dropped and the customer gets no icon.
        if (index == -1)
        {
            return;
        }
        BurgerIcon selectedIcon = customerIcons[index];
        selectedIcon.bunProperties.bunSize = requirement.bunSize;
        selectedIcon.pattyProperties.pattySize = requirement.pattySize;
        selectedIcon.veggieCheeseProperty.veggieSize = requirement.veggieSize;
        selectedIcon.icon.sprite = _icon;
        selectedIcon.burgerDetail.isNull = false;
        selectedIcon.burgerDetail.kindOfSlot = "Customer";
        selectedIcon.burgerDetail.itemName = _name;
        // The link to the customer lets CompareRequirements send it back and free its spot.
        selectedIcon.currentCustomer = customer;
    }

    /// <summary>
    /// Scores one point per matching size and pays that share of actualCost, truncated. For
    /// example, two matches on a cost of 10 give (2*10)/3 = 6.67, which is paid as 6, and the poker
    /// face is shown.
    /// </summary>
    public void CompareRequirements(CustomerRequirement customerReq, CustomerRequirement existingBurger, float actualCost, BurgerIcon iconToNull)
    {
        float point = 0;

        if (customerReq.bunSize == existingBurger.bunSize)
        {
            point++;
        }
        if (customerReq.pattySize == existingBurger.pattySize)
        {
            point++;
        }
        if (customerReq.veggieSize == existingBurger.veggieSize)
        {
            point++;
        }

        if (point > 3)
        {
            point = 3;
        }

        // Keeps the whole-number match count (0 to 3) for the emoticon and the star total, before
        // point is turned into money.
        int stars = (int)point;

        point = (int)((point * actualCost) / 3);

        GameManager.instance.attributesManager.UpdateMoney(point);

        if (emoticonRoutine != null)
        {
            StopCoroutine(emoticonRoutine);
        }
        emoticonRoutine = SetEmoticon(stars);
        StartCoroutine(emoticonRoutine);

        iconToNull.SetToNull("Customer");
        iconToNull.currentCustomer.moveToPos = iconToNull.currentCustomer.initialPos;
        iconToNull.currentCustomer.canMove = true;
        iconToNull.currentCustomer.boughtBurger = true;

        GameManager.instance.totalCustomersServed++;
        GameManager.instance.totalStarsGained += stars;

        // Must run before currentCustomer is cleared below, because the spot index is read through
        // it.
        positions[iconToNull.currentCustomer.currentIndex].isTaken = false;

        iconToNull.currentCustomer = null;
    }

    private IEnumerator SetEmoticon(int star)
    {
        emoticon.SetActive(true);
        switch (star)
        {
            case 0:
                emoticanImage.sprite = sad;
                break;
            case 1:
            case 2:
                emoticanImage.sprite = poker;
                break;
            case 3:
                emoticanImage.sprite = happy;
                break;

        }

        // Measured in scaled time, so after a game over (timeScale 0.05) the icon stays up far
        // longer in real time.
        yield return new WaitForSeconds(3f);

        emoticon.gameObject.SetActive(false);
    }

    int GetIconIndex()
    {
        for(int i = 0; i < customerIcons.Count; i++)
        {
            if (customerIcons[i].burgerDetail.isNull)
            {
                return i;
            }
        }

        return -1;
    }

    /// <summary>
    /// Reserves the first free spot at once, so the next spawn picks a different one.
    /// initializePositions must line up index for index with positions. When all spots are full, it
    /// returns zero vectors and the index 100 from IsAllPositionFilled.
    /// </summary>
    Vector3 GetPositionToGo(out Vector3 _iniPos, out int getIndex)
    {
        int index;
        if(IsAllPositionFilled(out index))
        {
            _iniPos = Vector3.zero;
            getIndex = index;
            return Vector3.zero;
        }

        else
        {
            _iniPos = initializePositions[index];

            positions[index].isTaken = true;
            getIndex = index;

            return positions[index].position;
        }
    }

    bool IsAllPositionFilled(out int index)
    {
        for(int i = 0; i < positions.Count; i++)
        {
            if (!positions[i].isTaken)
            {
                index = i;
                return false;
            }
        }

        // 100 marks "no free spot" and is not a valid position index.
        index = 100;
        return true;
    }

    #region Spawn Customers

    void SpawnCustomers()
    {
        // The int overload excludes the upper bound, so this yields 0 to 100. The six ranges below
        // give each prefab roughly one sixth of the draws (16 to 18 values each).
        int randomIndex = Random.Range(0, 101);

        Vector3 initPos, toGoPos; int takenIndex;

        toGoPos = GetPositionToGo(out initPos, out takenIndex);

        if (randomIndex >= 0 && randomIndex <= 16)
        {
            GameObject man = Instantiate(manOne);
            man.GetComponent<Customer>().RandomizeCharacter(toGoPos);
            // The spot index is stored so CompareRequirements can free the spot later.
            man.GetComponent<Customer>().currentIndex = takenIndex;
        }
        else if (randomIndex >= 17 && randomIndex <= 32)
        {
            GameObject man2 = Instantiate(manTwo);
            man2.GetComponent<Customer>().RandomizeCharacter(toGoPos);
            man2.GetComponent<Customer>().currentIndex = takenIndex;
        }
        else if (randomIndex >= 33 && randomIndex <= 50)
        {
            GameObject man3 = Instantiate(manThree);
            man3.GetComponent<Customer>().RandomizeCharacter(toGoPos);
            man3.GetComponent<Customer>().currentIndex = takenIndex;
        }
        else if (randomIndex >= 51 && randomIndex <= 67)
        {
            GameObject woman = Instantiate(womanOne);
            woman.GetComponent<Customer>().RandomizeCharacter(toGoPos);
            woman.GetComponent<Customer>().currentIndex = takenIndex;
        }
        else if (randomIndex >= 68 && randomIndex <= 84)
        {
            GameObject woman2 = Instantiate(womanTwo);
            woman2.GetComponent<Customer>().RandomizeCharacter(toGoPos);
            woman2.GetComponent<Customer>().currentIndex = takenIndex;
        }
        else if (randomIndex >= 85 && randomIndex <= 100)
        {
            GameObject woman3 = Instantiate(womanThree);
            woman3.GetComponent<Customer>().RandomizeCharacter(toGoPos);
            woman3.GetComponent<Customer>().currentIndex = takenIndex;
        }

    }
    #endregion

    // Update is called once per frame
    void Update()
    {
        currentWaitTime += Time.deltaTime;

        if (currentWaitTime >= intervalTime)
        {
            SpawnCustomerCall();

            // When the interval ends with all spots still full, the timer is not reset, so this
            // block runs every frame and the game-over page stays up.
            if(gameOverCondition.gameObject.activeInHierarchy)
            {
                Time.timeScale = 0.05f;
                gameOverPage.SetActive(true);
                gameOverRating.text = "Final Rating: " + GameManager.instance.percentage.ToString("0.0") + "/" + 3;
                gameOverCustomers.text = "Total Customers Served: " + GameManager.instance.totalCustomersServed;
            }

            else
            {
                currentWaitTime = 0f;
            }
        }

        int status;
        if (IsAllPositionFilled(out status))
        {
            gameOverCondition.gameObject.SetActive(true);

            // Counts down whole seconds to the next interval. For example, with intervalTime 5 and
            // 2.7 s elapsed it shows 5 - 2 = 3.
            gameOverCondition.text = "Customers full,Game Overs in: " + (intervalTime - (int)currentWaitTime);
        }
        else
        {
            if (gameOverCondition.gameObject.activeInHierarchy)
            {
                gameOverCondition.gameObject.SetActive(false);
            }
        }
    }

    public void RestartGame()
    {
        // Undoes the slowed time scale set at game over, which would otherwise carry into the
        // loaded scene. The shop stops first, so that its Update cannot slow time again before
        // the load at the end of this frame.
        enabled = false;
        Time.timeScale = 1;
        SceneManager.LoadScene("Menu");
    }

    public void GiveUp()
    {
        // Shows the same page and figures as the timed game over, but straight away.
        Time.timeScale = 0.05f;
        gameOverPage.SetActive(true);
        gameOverRating.text = "Final Rating: " + GameManager.instance.percentage.ToString("0.0") + "/" + 3;
        gameOverCustomers.text = "Total Customers Served: " + GameManager.instance.totalCustomersServed;
    }
}

[System.Serializable]
public class PositionInShop
{
    public Vector3 position;
    public bool isTaken;
}
