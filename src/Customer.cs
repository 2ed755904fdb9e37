/*
 * A shop customer that gets a random model, icon, name and three required sizes in
 * RandomizeCharacter, then walks toward moveToPos each frame. On arrival, a customer that has not
 * bought yet stops and hands its order to ShopManager. One that has bought is destroyed. Nothing
 * moves until RandomizeCharacter sets canMove.
 */
using System.Collections.Generic;
using UnityEngine;

public class Customer : MonoBehaviour
{
    public List<CharacterIconsAndModel> characterIconsAndModels = new List<CharacterIconsAndModel>();

    public Vector3 initialPos;
    public string charName;
    public Vector3 moveToPos;
    public bool isBuying;
    public CustomerRequirement requirements;
    public bool canMove;
    public List<string> prefixNames = new List<string>();
    public List<string> suffixNames = new List<string>();
    public float speed = 10;
    public Sprite currentIcon;

    public bool boughtBurger;
    public int currentIndex;


    void Start()
    {
        // Records the spawn position, taken before any movement happens.
        initialPos = transform.position;
    }

    public void RandomizeCharacter(Vector3 _moveToPos)
    {
        moveToPos = _moveToPos;
        // The integer Random.Range excludes its upper bound, giving an index from 0 to Count - 1.
        // Exactly one model is left active.
        int tempNum = Random.Range(0, characterIconsAndModels.Count);

        for (int i = 0; i < characterIconsAndModels.Count; i++)
        {
            if (i != tempNum)
            {
                characterIconsAndModels[i].model.SetActive(false);
            }
            else
            {
                currentIcon = characterIconsAndModels[i].charIcon;
                characterIconsAndModels[i].model.SetActive(true);
            }

        }


        // prefixNames and suffixNames must be non-empty, or the indexing throws. The result is
        // "prefix suffix".
        string tempCharName = "";
        tempNum = Random.Range(0, prefixNames.Count);
        tempCharName += prefixNames[tempNum];
        tempNum = Random.Range(0, suffixNames.Count);
        tempCharName += " " + suffixNames[tempNum];

        charName = tempCharName;

        // random bun Size
        tempNum = Random.Range(0, 101);

        if (tempNum >= 0 && tempNum <= 25)
        {
            requirements.bunSize = SizeProperty.S;
        }

        else if (tempNum >= 26 && tempNum <= 50)
        {
            requirements.bunSize = SizeProperty.L;
        }

        else if (tempNum >= 51 && tempNum <= 75)
        {
            requirements.bunSize = SizeProperty.M;
        }

        else if (tempNum >= 76 && tempNum <= 100)
        {
            requirements.bunSize = SizeProperty.XL;
        }

        // random patty Size
        tempNum = Random.Range(0, 101);

        if (tempNum >= 0 && tempNum <= 25)
        {
            requirements.pattySize = SizeProperty.XL;
        }

        else if (tempNum >= 26 && tempNum <= 50)
        {
            requirements.pattySize = SizeProperty.L;
        }

        else if (tempNum >= 51 && tempNum <= 75)
        {
            requirements.pattySize = SizeProperty.S;
        }

        else if (tempNum >= 76 && tempNum <= 100)
        {
            requirements.pattySize = SizeProperty.M;
        }

        // random veggie Size
        tempNum = Random.Range(0, 101);

        if (tempNum >= 0 && tempNum <= 25)
        {
            requirements.veggieSize = SizeProperty.M;
        }

        else if (tempNum >= 26 && tempNum <= 50)
        {
            requirements.veggieSize = SizeProperty.S;
        }

        else if (tempNum >= 51 && tempNum <= 75)
        {
            requirements.veggieSize = SizeProperty.L;
        }

        else if (tempNum >= 76 && tempNum <= 100)
        {
            requirements.veggieSize = SizeProperty.XL;
        }


        canMove = true;
    }

    void Update()
    {
        if(canMove)
        {
            transform.position = Vector3.MoveTowards(transform.position, moveToPos, speed * Time.deltaTime);

            // Skips the turn when the target is reached, since LookRotation of a zero vector has
            // no direction.
            if (moveToPos - transform.position != Vector3.zero)
            {
                Quaternion newRot = Quaternion.LookRotation(moveToPos - transform.position);
                transform.rotation = Quaternion.Lerp(transform.rotation, newRot, 5f * Time.deltaTime);
            }

            // Arrival uses a 0.1 tolerance rather than exact equality.
            if (Vector3.Distance(transform.position, moveToPos) < 0.1f)
            {
                if (!boughtBurger)
                {
                    isBuying = true;
                    // Clearing canMove stops all movement here until other code sets it again, so
                    // the order is handed over only once per arrival.
                    canMove = false;

                    ShopManager.instance.AddInfoToIcons(requirements, charName, currentIcon, this);
                }
                else
                {
                    Destroy(this.gameObject);
                }
            }
        }
    }
}

[System.Serializable]
public class CustomerRequirement
{
    public SizeProperty bunSize;
    public SizeProperty pattySize;
    public SizeProperty veggieSize;
}

/// <summary>
/// Pairs a portrait with its 3D model, so RandomizeCharacter can show the model and icon from the
/// same index.
/// </summary>
[System.Serializable]
public class CharacterIconsAndModel
{
    public Sprite charIcon;
    public GameObject model;
}
