/*
 * Runs the burger-cooking quick-time event and the score display. StartCooking checks that each
 * stock covers the XL resource amount, then claims the first free tray slot as currentBurger and
 * moves cookState from None to Bun. After that, each left click that IsMouseHoverUI does not claim
 * goes to ExecuteQTE. It reads the active page's marker (x position, scale or z rotation), maps it
 * to a size through the QTEMain ranges, deducts that ingredient from AttributesManager and
 * advances Bun, Patty, Veggie, None. ChangeCookState picks the page to show from the state being
 * left, so the steps must run in that order.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Set only by the first GameManager to wake; later ones leave it pointing at the first.
    /// </summary>
    public static GameManager instance;

    /// <summary>
    /// Tray slots; list position becomes each slot's id in Start and sets the order in which
    /// GetTrayIndexNumber searches for a free slot.
    /// </summary>
    public List<BurgerIcon> burgerIcons = new List<BurgerIcon>();

    /// <summary>
    /// Current QTE step; while it is None, Update sends no clicks to ExecuteQTE.
    /// </summary>
    public CookState cookState;
    /// <summary>
    /// When true, IsMouseHoverUI reports every click as a UI click, so no QTE step runs.
    /// </summary>
    public bool voidClick;
    public AttributesManager attributesManager;
    public QTEMain qteElements;

    [Header("Bun Cost Properties")]
    public BurgerProperty xlBunProperty;
    public BurgerProperty lBunProperty;
    public BurgerProperty mBunProperty;
    public BurgerProperty sBunProperty;

    [Header("Patty Cost Properties")]
    public BurgerProperty xlPattyProperty;
    public BurgerProperty lPattyProperty;
    public BurgerProperty mPattyProperty;
    public BurgerProperty sPattyProperty;

    [Header("Veggie Cost Properties")]
    public BurgerProperty xlVeggieProperty;
    public BurgerProperty lVeggieProperty;
    public BurgerProperty mVeggieProperty;
    public BurgerProperty sVeggieProperty;

    public Sprite burgerCompletedSprite;
    public Sprite burgerIncompleteSprite;
    public Sprite emptySprite;

    public float deleteMoneyPerc;

    /// <summary>
    /// Running totals; Update divides stars by customers to get the average shown as the rating.
    /// </summary>
    public float totalCustomersServed;
    public float totalStarsGained;
    public TextMeshProUGUI rating;
    public TextMeshProUGUI customersServed;

    public float percentage;

    /// <summary>
    /// Tray slot being filled by the running QTE; set in CreateBurger and cleared when the veggie
    /// step completes.
    /// </summary>
    BurgerIcon currentBurger;

    void Awake()
    {
        if(instance == null)
        {
            instance = this;
        }
    }
    // Start is called before the first frame update
    void Start()
    {
        // Gives every slot an empty-named detail built with true as its second argument and
        // numbers it; CreateBurger later finds free slots through the detail's isNull flag.
        for(int i = 0; i < burgerIcons.Count; i++)
        {
            burgerIcons[i].burgerDetail = new ItemDetail("",true,"Tray");
            burgerIcons[i].id = i;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonDown(0) && !IsMouseHoverUI() && cookState != CookState.None)
        {
            ExecuteQTE();
        }

        // The zero check avoids dividing by zero before anyone is served. Example: 7 stars over 3
        // customers gives 2.333, shown as "Rating: 2.3/3".
        percentage = totalCustomersServed > 0 ? (totalStarsGained / totalCustomersServed) : 0;
        rating.text = "Rating: " + percentage.ToString("0.0") + "/" + 3;
        customersServed.text = "Customers Served: " + (int)totalCustomersServed;
    }

    /// <summary>
    /// Each step returns at once, leaving cookState unchanged, if its page is not active in the
    /// hierarchy.
    /// </summary>
    public void ExecuteQTE()
    {
        switch (cookState)
        {
            case CookState.None:
                break;
            case CookState.Bun:
                {
                    if (!qteElements.bunPage.activeInHierarchy) { return; }

                    // The animator is disabled before the x is read so the marker is frozen at the
                    // value being judged. It is enabled again after the state change so the marker
                    // sweeps on the next visit.
                    qteElements.bunMarkerAnim.enabled = false;

                    float bunXPos = qteElements.bunMarker.GetComponent<RectTransform>().localPosition.x;

                    // Bands are tested XL first and include both ends, so a shared border goes to
                    // the earlier band. Example with bands of 200: x = -200 gives XL, x = 150
                    // gives M, and x = 500 falls through to None.
                    if (bunXPos >= qteElements.xlPositionRange.x && bunXPos <= qteElements.xlPositionRange.y)
                    {
                        currentBurger.bunProperties.bunSize = SizeProperty.XL;
                        Debug.LogError("Bun-XL");
                    }
                    else if (bunXPos >= qteElements.lPositionRange.x && bunXPos <= qteElements.lPositionRange.y)
                    {
                        currentBurger.bunProperties.bunSize = SizeProperty.L;
                        Debug.LogError("Bun-L");

                    }
                    else if (bunXPos >= qteElements.mPositionRange.x && bunXPos <= qteElements.mPositionRange.y)
                    {
                        currentBurger.bunProperties.bunSize = SizeProperty.M;
                        Debug.LogError("Bun-M");

                    }
                    else if (bunXPos >= qteElements.sPositionRange.x && bunXPos <= qteElements.sPositionRange.y)
                    {
                        currentBurger.bunProperties.bunSize = SizeProperty.S;
                        Debug.LogError("Bun-S");

                    }
                    else
                    {
                        currentBurger.bunProperties.bunSize = SizeProperty.None;
                        Debug.LogError("Bun-Wasted");

                    }


                    // The stock drops by the resource amount that GetBunResource returns for the
                    // chosen size, passed as a negative change.
                    attributesManager.UpdateBun(-currentBurger.bunProperties.GetBunResource(currentBurger.bunProperties.bunSize));
                    ChangeCookState(CookState.Patty);
                    qteElements.bunMarkerAnim.enabled = true;
                    currentBurger.bunProperties.isBunAdded = true;
                    break;
                }
            case CookState.Patty:
                {
                    if (!qteElements.pattyPage.activeInHierarchy) { return; }

                    qteElements.pattyMarkerAnim.enabled = false;

                    // Only XL includes its upper end, so 1.25 gives XL, 1.0 gives L and 0.75 gives
                    // M. There is no else branch, so a scale outside every range leaves pattySize
                    // as it was before.
                    float size = qteElements.pattyMarker.transform.localScale.x;

                    if (size >= qteElements.xlSizeRange.x && size <= qteElements.xlSizeRange.y)
                    {
                        currentBurger.pattyProperties.pattySize = SizeProperty.XL;
                        Debug.LogError("Patty-XL");
                    }
                    else if (size >= qteElements.lSizeRange.x && size < qteElements.lSizeRange.y)
                    {
                        currentBurger.pattyProperties.pattySize = SizeProperty.L;
                        Debug.LogError("Patty-L");
                    }
                    else if (size >= qteElements.mSizeRange.x && size < qteElements.mSizeRange.y)
                    {
                        currentBurger.pattyProperties.pattySize = SizeProperty.M;
                        Debug.LogError("Patty-M");
                    }
                    else if (size >= qteElements.sSizeRange.x && size < qteElements.sSizeRange.y)
                    {
                        currentBurger.pattyProperties.pattySize = SizeProperty.S;
                        Debug.LogError("Patty-S");
                    }

                    attributesManager.UpdatePatty(-currentBurger.pattyProperties.GetPattyResource(currentBurger.pattyProperties.pattySize));
                    ChangeCookState(CookState.Veggie);
                    qteElements.pattyMarkerAnim.enabled = true;
                    currentBurger.pattyProperties.isPattyAdded = true;
                    break;
                }
            case CookState.Veggie:
                {
                    if (!qteElements.veggiePage.activeInHierarchy) { return; }

                    qteElements.veggieMarker.stopRotate = false;

                    float rotation = qteElements.veggieMarker.transform.localEulerAngles.z;

                    // && binds tighter than ||, so XL is the arc from 0 to 45 or from 315 to 360,
                    // wrapping across zero. Example: 350 gives XL, 100 gives L, 200 gives M and
                    // 270 gives S.
                    if (rotation >= 0 && rotation <= qteElements.xlRotationRange.x || rotation >= qteElements.xlRotationRange.y && rotation <= 360)
                    {
                        currentBurger.veggieCheeseProperty.veggieSize = SizeProperty.XL;
                        Debug.LogError("Veggie-XL");
                    }
                    else if (rotation >= qteElements.lRotationRange.x && rotation <= qteElements.lRotationRange.y)
                    {
                        currentBurger.veggieCheeseProperty.veggieSize = SizeProperty.L;
                        Debug.LogError("Veggie-L");
                    }
                    else if (rotation >= qteElements.mRotationRange.x && rotation <= qteElements.mRotationRange.y)
                    {
                        currentBurger.veggieCheeseProperty.veggieSize = SizeProperty.M;
                        Debug.LogError("Veggie-M");

                    }
                    else if (rotation >= qteElements.sRotationRange.x && rotation <= qteElements.sRotationRange.y)
                    {
                        currentBurger.veggieCheeseProperty.veggieSize = SizeProperty.S;
                        Debug.LogError("Veggie-S");

                    }
                    else
                    {
                        currentBurger.veggieCheeseProperty.veggieSize = SizeProperty.None;
                        Debug.LogError("Veggie-Wasted");
                    }


                    attributesManager.UpdateVeggie(-currentBurger.veggieCheeseProperty.GetVeggieResource(currentBurger.veggieCheeseProperty.veggieSize));
                    // Leaving Veggie makes ChangeCookState show the initial page again. The
                    // rotation is then reset, the total cost is set, the icon shows as completed,
                    // and currentBurger is cleared so the next StartCooking claims a new slot.
                    ChangeCookState(CookState.None);
                    qteElements.veggieMarker.transform.localEulerAngles = Vector3.zero;
                    currentBurger.veggieCheeseProperty.isVeggieAdded = true;
                    currentBurger.SetTotalCost();
                    currentBurger.icon.sprite = burgerCompletedSprite;
                    currentBurger = null;
                    break;
                }
        }
    }

    /// <summary>
    /// A click counts as UI only if the pointer is over UI and the selected object carries the
    /// QTEVoid tag. Hovering over an untagged UI element still lets the click drive the QTE.
    /// </summary>
    public bool IsMouseHoverUI()
    {
        if (voidClick) { return true; }
        if (EventSystem.current.IsPointerOverGameObject() && EventSystem.current.currentSelectedGameObject != null && EventSystem.current.currentSelectedGameObject.CompareTag("QTEVoid"))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Ignored while a QTE is running. The resource check runs before the tray check, so low stock
    /// is reported even when the tray is also full. The warning object is activated before its text
    /// is set.
    /// </summary>
    public void StartCooking()
    {
        if(cookState != CookState.None) { return; }

        if (!CheckToSeeResources())
        {
            CommonDataManager.instance.warningManager.gameObject.SetActive(true);
            CommonDataManager.instance.warningManager.SetWarning("Not enough Resources");
            return;
        }
        bool isTrayFull;
        CreateBurger(out isTrayFull);

        if (isTrayFull)
        {
            CommonDataManager.instance.warningManager.gameObject.SetActive(true);
            CommonDataManager.instance.warningManager.SetWarning("Tray is full,try deleting or serving to Customer to cook");
            return;
        }

        ChangeCookState(CookState.Bun);
    }

    /// <summary>
    /// Each stock must be at least the XL resource amount; an equal amount passes.
    /// </summary>
    bool CheckToSeeResources()
    {
        if(attributesManager._totalBun < xlBunProperty.resource)
        {
            return false;
        }
        if (attributesManager._totalPatty < xlPattyProperty.resource)
        {
            return false;
        }
        if (attributesManager._totalVeggie < xlVeggieProperty.resource)
        {
            return false;
        }

        return true;
    }
    /// <summary>
    /// If a slot is found, it gets a "Burger" detail and becomes currentBurger with the incomplete
    /// sprite. If none is found, isTrayFull is set and nothing else changes.
    /// </summary>
    public void CreateBurger(out bool isTrayFull)
    {
        isTrayFull = false;

        int trayIndex = GetTrayIndexNumber();

        if (trayIndex != -1)
        {
            ItemDetail burgerDetail = new ItemDetail("Burger", false, "Tray");


            if (burgerIcons[trayIndex].burgerDetail.isNull)
            {
                burgerIcons[trayIndex].burgerDetail = burgerDetail;
                currentBurger = burgerIcons[trayIndex];
                currentBurger.icon.sprite = burgerIncompleteSprite;
            }
        }
        else
        {
            isTrayFull = true;
        }
    }

    /// <summary>
    /// Returns the index of the first slot whose detail has isNull set, or -1 when every slot is
    /// taken.
    /// </summary>
    int GetTrayIndexNumber()
    {
        for (int i = 0; i < burgerIcons.Count; i++)
        {
            if (burgerIcons[i].burgerDetail.isNull)
            {
                return i;
            }
        }

        return -1;
    }

    /// <summary>
    /// The switch reads the state being left, not the argument; the new state is stored only
    /// afterwards. Example: the Bun step calls this with Patty while cookState is still Bun, so the
    /// patty page is shown.
    /// </summary>
    void ChangeCookState(CookState state)
    {

        switch (cookState)
        {
            case CookState.None:

                qteElements.initialPage.SetActive(false);
                qteElements.bunPage.SetActive(true);
                qteElements.pattyPage.SetActive(false);
                qteElements.veggiePage.SetActive(false);
                break;

            case CookState.Bun:

                qteElements.initialPage.SetActive(false);
                qteElements.bunPage.SetActive(false);
                qteElements.pattyPage.SetActive(true);
                qteElements.veggiePage.SetActive(false);
                break;

            case CookState.Patty:

                qteElements.initialPage.SetActive(false);
                qteElements.bunPage.SetActive(false);
                qteElements.pattyPage.SetActive(false);
                qteElements.veggiePage.SetActive(true);
                break;

            case CookState.Veggie:

                qteElements.initialPage.SetActive(true);
                qteElements.bunPage.SetActive(false);
                qteElements.pattyPage.SetActive(false);
                qteElements.veggiePage.SetActive(false);
                break;
        }

        cookState = state;
    }
}

/// <summary>
/// Scene references and thresholds for the three QTE pages. Each Vector2 is read as (min, max),
/// except xlRotationRange: ExecuteQTE uses its x as the top of the low arc and its y as the bottom
/// of the high arc.
/// </summary>
[System.Serializable] public class QTEMain
{
    [Header("Initial Page")]
    public GameObject initialPage;

    public Button cookButton;

    [Header("Bun Page")]
    public GameObject bunPage;
    public GameObject bunMarker;
    public Animator bunMarkerAnim;
    public Vector2 xlPositionRange;
    public Vector2 lPositionRange;
    public Vector2 mPositionRange;
    public Vector2 sPositionRange;


    [Header("Patty Page")]
    public GameObject pattyPage;
    public GameObject pattyMarker;
    public Animator pattyMarkerAnim;
    public Vector2 xlSizeRange;
    public Vector2 lSizeRange;
    public Vector2 mSizeRange;
    public Vector2 sSizeRange;

    [Header("Veggie Cheese Page")]
    public GameObject veggiePage;
    public VeggieMarkerRotate veggieMarker;
    public Vector2 xlRotationRange;
    public Vector2 lRotationRange;
    public Vector2 mRotationRange;
    public Vector2 sRotationRange;
}

/// <summary>
/// Per-size amounts; in this file only resource is read, by CheckToSeeResources.
/// </summary>
[System.Serializable] public class BurgerProperty
{
    public float cost;
    public float resource;
}
