/*
 * Shop button that buys a fixed quantity of bread, patty or veggie for a set price. Awake builds
 * the rich-text description from the inspector fields, and Start attaches pointer enter, exit and
 * click listeners to the object's EventTrigger. Hovering fills and positions the shared info
 * pop-up from CommonDataManager and sets GameManager.voidClick. Leaving moves the pop-up away and
 * clears that flag. Clicking spends money and adds stock when the balance covers the price,
 * otherwise shows a warning, then hides the pop-up.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using TMPro;
public class ResourcePurchase : MonoBehaviour
{
    public Sprite itemImage;
    public string itemName;
    public int itemNumber;
    public float totalMoney;
    public string description;
    public Vector3 popUpOffset;

    InfoPopUp purchasePopUp;
    RectTransform purchasePopUpRect;

    void Awake()
    {
        // Example: 5, "Bread" and 20 give "Click to buy <color=red>5 Bread</color> for
        // <color=blue>20  money</color>"; built once, replacing any inspector text.
        description = "Click to buy " +"<color=red>" +itemNumber + " " + itemName +"</color>" + " for " + "<color=blue>" +totalMoney + "  "+ "money" + "</color>";
    }
    // Start is called before the first frame update
    void Start()
    {
        InitializeEventTrigger();
    }

    void InitializeEventTrigger()
    {
        // Needs an EventTrigger on the same object; new entries are added after any existing ones.
        EventTrigger trigger = GetComponent<EventTrigger>();

        EventTrigger.Entry entry = new EventTrigger.Entry();
        entry.eventID = EventTriggerType.PointerEnter;
        entry.callback.AddListener((eventData) => { OnPointerEnterPurchaseIcon(); });
        trigger.triggers.Add(entry);

        EventTrigger.Entry exit = new EventTrigger.Entry();
        exit.eventID = EventTriggerType.PointerExit;
        exit.callback.AddListener((eventData) => { OnPointerExitPurchaseIcon(); });
        trigger.triggers.Add(exit);

        EventTrigger.Entry run = new EventTrigger.Entry();
        run.eventID = EventTriggerType.PointerClick;
        run.callback.AddListener((eventData) => { OnPointerClickPurchaseIcon(); });
        trigger.triggers.Add(run);
    }

    /// <summary>
    /// Offsets are fractions of 1920x1080, so (0.5, 0.25) gives an anchored position of (960, 270).
    /// </summary>
    void PositionPopUp(Vector3 offset)
    {
        if (!purchasePopUp)
        {
            purchasePopUp = CommonDataManager.instance.infoPopUp;
        }

        if (purchasePopUpRect == null)
        {
            purchasePopUpRect = purchasePopUp.GetComponent<RectTransform>();
        }
        purchasePopUpRect.anchoredPosition = new Vector3(1920 * offset.x, 1080 * offset.y, 0f);
        if (purchasePopUp.transform.localPosition.z != 0f)
        {
            purchasePopUp.transform.localPosition = new Vector3(purchasePopUp.transform.localPosition.x, purchasePopUp.transform.localPosition.y, 0);
        }
    }
   
    public void OnPointerEnterPurchaseIcon()
    {
        if (!purchasePopUp)
        {
            purchasePopUp = CommonDataManager.instance.infoPopUp;
        }
        if (purchasePopUpRect == null)
        {
            purchasePopUpRect = purchasePopUp.GetComponent<RectTransform>();
        }

        // Stays true while the pointer is over this button.
        GameManager.instance.voidClick = true;

        purchasePopUp.SetPopUpData(itemImage, itemName,description);

        PositionPopUp(popUpOffset);
    }
    public void OnPointerExitPurchaseIcon()
    {
        if (!purchasePopUp)
        {
            purchasePopUp = CommonDataManager.instance.infoPopUp;
        }
        // Hides the pop-up by moving it to local (5000, 5000, 0).
        purchasePopUp.transform.localPosition = new Vector3(1, 1, 0) * 5000;

        GameManager.instance.voidClick = false;
    }

    public void OnPointerClickPurchaseIcon()
    {
        // The check uses >=, so an exact balance can buy. An item name matching no case spends
        // nothing.
        if (GameManager.instance.attributesManager._money >= totalMoney)
        {
            switch (itemName)
            {
                case "Bread":
                    GameManager.instance.attributesManager.UpdateBun(itemNumber);
                    GameManager.instance.attributesManager.UpdateMoney(-totalMoney);
                    break;
                case "Patty":
                    GameManager.instance.attributesManager.UpdatePatty(itemNumber);
                    GameManager.instance.attributesManager.UpdateMoney(-totalMoney);
                     break;
                case "Veggie":
                    GameManager.instance.attributesManager.UpdateVeggie(itemNumber);
                    GameManager.instance.attributesManager.UpdateMoney(-totalMoney);
                    break;
            }
        }
        else
        {
            CommonDataManager.instance.warningManager.gameObject.SetActive(true);
            CommonDataManager.instance.warningManager.SetWarning("Not enough Money");
            Debug.LogError("No money");
        }
        // Hides the pop-up and clears voidClick after every click, bought or not.
        OnPointerExitPurchaseIcon();
    }

    
}
