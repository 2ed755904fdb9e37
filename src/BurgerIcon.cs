/*
 * A UI slot that holds a burger's bun, patty and veggie sizes, a customer's order, or the delete
 * target, told apart by burgerDetail.kindOfSlot ("Tray", "Customer" or "Delete"). Hover entries
 * added to the object's EventTrigger fill the matching shared pop-up from CommonDataManager and
 * move it on screen. Leaving the slot moves that pop-up far off screen. Every frame the icon
 * switches to the completed-burger sprite once all three parts are added, or goes blank while
 * DragManager drags this same icon. Cost and resource values come from per-size entries in
 * GameManager through the three serializable property classes, and ItemDetail marks whether the
 * slot is empty.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class BurgerIcon : MonoBehaviour
{
    public BunProperties bunProperties;
    public PattyProperties pattyProperties;
    public VeggieCheeseProperties veggieCheeseProperty;

    public int id;
    public Image icon;
    public float totalCost;
    public ItemDetail burgerDetail;

    /// <summary>
    /// Fractions of a 1920x1080 reference size that PositionPopUp scales into the pop-up's anchored
    /// position.
    /// </summary>
    public Vector3 popUpOffset;
    public Customer currentCustomer;



    void Start()
    {
        InitializeEventTrigger();
    }

    /// <summary>
    /// Needs an EventTrigger on the same GameObject, because GetComponent returns null otherwise.
    /// The enter and exit entries are appended once, from Start.
    /// </summary>
    private void InitializeEventTrigger()
    {
        EventTrigger trigger = GetComponent<EventTrigger>();

        EventTrigger.Entry entry = new EventTrigger.Entry();
        entry.eventID = EventTriggerType.PointerEnter;
        entry.callback.AddListener((eventData) => { OnPointerEnterBurgerIcon(); });
        trigger.triggers.Add(entry);

        EventTrigger.Entry exit = new EventTrigger.Entry();
        exit.eventID = EventTriggerType.PointerExit;
        exit.callback.AddListener((eventData) => { OnPointerExitBurgerIcon(); });
        trigger.triggers.Add(exit);
    }

    /// <summary>
    /// Adds the three per-size costs. A part whose size is None contributes 0 through the default
    /// branch, so with bun L at 2, patty M at 3 and veggie None the total is 5.
    /// </summary>
    public void SetTotalCost()
    {
        float bunCostToAdd = bunProperties.GetBunCost(bunProperties.bunSize);
        float pattyCostToAdd = pattyProperties.GetPattyCost(pattyProperties.pattySize);
        float veggieCostToAdd = veggieCheeseProperty.GetVeggieCost(veggieCheeseProperty.veggieSize);

        totalCost = bunCostToAdd + pattyCostToAdd + veggieCostToAdd;
    }

    /// <summary>
    /// The three property objects are classes, so this assigns references and both icons then share
    /// them. A later SetToNull on either icon resets the other's parts too. Only the sprite is
    /// copied into this icon's own Image.
    /// </summary>
    public void SetItemDetail(BurgerIcon burgerIcon)
    {
        bunProperties = burgerIcon.bunProperties;
        pattyProperties = burgerIcon.pattyProperties;
        veggieCheeseProperty = burgerIcon.veggieCheeseProperty;
        id = burgerIcon.id;
        icon.sprite = burgerIcon.icon.sprite;
        totalCost = burgerIcon.totalCost;
        burgerDetail = burgerIcon.burgerDetail;
    }

    /// <summary>
    /// The two branches differ only in the slot kind stored in the new empty ItemDetail. Keeping
    /// that kind lets hover routing still tell tray slots from customer slots. Any other type
    /// string changes nothing.
    /// </summary>
    public void SetToNull(string type)
    {
        if(type == "Tray")
        {
            bunProperties.SetToNull();
            pattyProperties.SetToNull();
            veggieCheeseProperty.SetToNull();
            icon.sprite = GameManager.instance.emptySprite;
            totalCost = 0;

            ItemDetail emptySlot = new ItemDetail("", true, "Tray");
            burgerDetail = emptySlot;
        }
        if(type == "Customer")
        {
            bunProperties.SetToNull();
            pattyProperties.SetToNull();
            veggieCheeseProperty.SetToNull();
            icon.sprite = GameManager.instance.emptySprite;
            totalCost = 0;

            ItemDetail emptySlot = new ItemDetail("", true, "Customer");
            burgerDetail = emptySlot;
        }
    }

    /// <summary>
    /// Scales the offset by the 1920x1080 reference, so an offset of (0.1, 0.2) places the pop-up
    /// at (192, 216). z is forced back to 0 to keep the pop-up in the canvas plane.
    /// </summary>
    void PositionPopUp(Vector3 offset)
    {
        if(burgerDetail.kindOfSlot == "Tray")
        {
            CommonDataManager.instance.burgerPopUp.GetComponent<RectTransform>().anchoredPosition = new Vector3(1920 * offset.x, 1080 * offset.y, 0);

            if (CommonDataManager.instance.burgerPopUp.transform.localPosition.z != 0)
            {
                CommonDataManager.instance.burgerPopUp.transform.localPosition = new Vector3(CommonDataManager.instance.burgerPopUp.transform.localPosition.x, CommonDataManager.instance.burgerPopUp.transform.localPosition.y, 0);
            }
        }

        if(burgerDetail.kindOfSlot == "Delete")
        {
            CommonDataManager.instance.infoPopUp.GetComponent<RectTransform>().anchoredPosition = new Vector3(1920 * offset.x, 1080 * offset.y, 0);
            
            if (CommonDataManager.instance.infoPopUp.transform.localPosition.z != 0)
            {
                CommonDataManager.instance.infoPopUp.transform.localPosition = new Vector3(CommonDataManager.instance.infoPopUp.transform.localPosition.x, CommonDataManager.instance.infoPopUp.transform.localPosition.y, 0);
            }
        }

        if(burgerDetail.kindOfSlot == "Customer")
        {
            CommonDataManager.instance.customerPopUp.GetComponent<RectTransform>().anchoredPosition = new Vector3(1920 * offset.x, 1080 * offset.y, 0);

            if (CommonDataManager.instance.customerPopUp.transform.localPosition.z != 0)
            {
                CommonDataManager.instance.customerPopUp.transform.localPosition = new Vector3(CommonDataManager.instance.customerPopUp.transform.localPosition.x, CommonDataManager.instance.customerPopUp.transform.localPosition.y, 0);
            }
        }
    }

    /// <summary>
    /// No pop-up opens for an empty slot, during a drag, or when the slot has no name. voidClick
    /// stays true until the pointer leaves. Data is filled before PositionPopUp moves the pop-up
    /// into view.
    /// </summary>
    public void OnPointerEnterBurgerIcon()
    {
        if (burgerDetail.isNull) { return; }

        if (DragManager.instance.isDragging) { return; }

        if (string.IsNullOrEmpty(burgerDetail.itemName)) { return; }

        GameManager.instance.voidClick = true;
        
        if(burgerDetail.kindOfSlot == "Tray")
        {
            CommonDataManager.instance.burgerPopUp.SetPopUpData(this);
        }

        if (burgerDetail.kindOfSlot == "Delete")
        {
            // The delete slot reuses the generic info pop-up, with text built from GameManager's
            // deleteMoneyPerc.
            string content = "Drag Burger here to delete." + "Deleting gives <color=red>" + GameManager.instance.deleteMoneyPerc + "%</color> of the burger money";
            CommonDataManager.instance.infoPopUp.SetPopUpData(icon.sprite, burgerDetail.itemName, content);
        }

        if(burgerDetail.kindOfSlot == "Customer")
        {
            CommonDataManager.instance.customerPopUp.SetPopUpData(this);
        }

        PositionPopUp(popUpOffset);
    }

    /// <summary>
    /// Hides a pop-up by moving it to local (5000, 5000, 0) rather than deactivating it. There are
    /// no guards here, so voidClick is cleared even when the enter handler returned early.
    /// </summary>
    public void OnPointerExitBurgerIcon()
    {
        if(burgerDetail.kindOfSlot == "Tray")
        {
            CommonDataManager.instance.burgerPopUp.transform.localPosition = new Vector3(1, 1, 0) * 5000;
        }

        if(burgerDetail.kindOfSlot == "Delete")
        {
            CommonDataManager.instance.infoPopUp.transform.localPosition = new Vector3(1, 1, 0) * 5000;
        }

        if (burgerDetail.kindOfSlot == "Customer")
        {
            CommonDataManager.instance.customerPopUp.transform.localPosition = new Vector3(1, 1, 0) * 5000;
        }

        GameManager.instance.voidClick = false;
    }



    void Update()
    {
        CheckToSetIconAlpha();
    }

    /// <summary>
    /// Runs every frame, but only for a named, non-empty slot whose bun, patty and veggie are all
    /// added. The sprite is reassigned only when it differs from the target.
    /// </summary>
    void CheckToSetIconAlpha()
    {
        if (burgerDetail.isNull) { return; }

        if (string.IsNullOrEmpty(burgerDetail.itemName)) { return; }

        if (!bunProperties.isBunAdded || !pattyProperties.isPattyAdded || !veggieCheeseProperty.isVeggieAdded) { return; }

        // While this icon is the one being dragged, the slot shows the empty sprite. Once the drag
        // ends, the next frame restores the completed sprite.
        if (DragManager.instance.draggableItemIconRef == this && DragManager.instance.isDragging)
        {
            if (icon.sprite != GameManager.instance.emptySprite)
            {
                icon.sprite = GameManager.instance.emptySprite;
            }
        }
        else
        {
            if (icon.sprite != GameManager.instance.burgerCompletedSprite)
            {
                icon.sprite = GameManager.instance.burgerCompletedSprite;
            }
        }
    }
}

/// <summary>
/// A bun's added flag and size, serializable so Unity can edit it inside BurgerIcon.
/// </summary>
[System.Serializable]
public class BunProperties
{
    public bool isBunAdded;
    public SizeProperty bunSize;

    public void SetToNull()
    {
        isBunAdded = false;
        bunSize = SizeProperty.None;
    }

    /// <summary>
    /// Maps a size to the matching GameManager bun entry. None and any unlisted size give 0 instead
    /// of failing.
    /// </summary>
    public float GetBunCost(SizeProperty size)
    {
        switch (size)
        {
            case SizeProperty.XL:
                return GameManager.instance.xlBunProperty.cost;    

            case SizeProperty.L:
                return GameManager.instance.lBunProperty.cost;

            case SizeProperty.M:
                return GameManager.instance.mBunProperty.cost;

            case SizeProperty.S:
                return GameManager.instance.sBunProperty.cost;

            default:
                return 0;
        }
    }

    /// <summary>
    /// Same mapping as GetBunCost, but it reads each entry's resource value.
    /// </summary>
    public float GetBunResource(SizeProperty size)
    {
        switch(size)
        {
            case SizeProperty.XL:
                return GameManager.instance.xlBunProperty.resource;

            case SizeProperty.L:
                return GameManager.instance.lBunProperty.resource;

            case SizeProperty.M:
                return GameManager.instance.mBunProperty.resource;

            case SizeProperty.S:
                return GameManager.instance.sBunProperty.resource;

            default:
                return 0;
        }
    }
}

/// <summary>
/// Patty counterpart of BunProperties, reading the patty entries in GameManager.
/// </summary>
[System.Serializable]
public class PattyProperties
{
    public bool isPattyAdded;
    public SizeProperty pattySize;

    public void SetToNull()
    {
        isPattyAdded = false;
        pattySize = SizeProperty.None;
    }

    public float GetPattyCost(SizeProperty size)
    {
        switch (size)
        {
            case SizeProperty.XL:
                return GameManager.instance.xlPattyProperty.cost;

            case SizeProperty.L:
                return GameManager.instance.lPattyProperty.cost;

            case SizeProperty.M:
                return GameManager.instance.mPattyProperty.cost;

            case SizeProperty.S:
                return GameManager.instance.sPattyProperty.cost;

            default:
                return 0;
        }
    }

    public float GetPattyResource(SizeProperty size)
    {
        switch (size)
        {
            case SizeProperty.XL:
                return GameManager.instance.xlPattyProperty.resource;

            case SizeProperty.L:
                return GameManager.instance.lPattyProperty.resource;

            case SizeProperty.M:
                return GameManager.instance.mPattyProperty.resource;

            case SizeProperty.S:
                return GameManager.instance.sPattyProperty.resource;

            default:
                return 0;
        }
    }
}

/// <summary>
/// Veggie counterpart of BunProperties, reading the veggie entries in GameManager.
/// </summary>
[System.Serializable]
public class VeggieCheeseProperties
{
    public bool isVeggieAdded;
    public SizeProperty veggieSize;

    public void SetToNull()
    {
        isVeggieAdded = false;
        veggieSize = SizeProperty.None;
    }

    public float GetVeggieCost(SizeProperty size)
    {
        switch (size)
        {
            case SizeProperty.XL:
                return GameManager.instance.xlVeggieProperty.cost;

            case SizeProperty.L:
                return GameManager.instance.lVeggieProperty.cost;

            case SizeProperty.M:
                return GameManager.instance.mVeggieProperty.cost;

            case SizeProperty.S:
                return GameManager.instance.sVeggieProperty.cost;

            default:
                return 0;
        }
    }

    public float GetVeggieResource(SizeProperty size)
    {
        switch (size)
        {
            case SizeProperty.XL:
                return GameManager.instance.xlVeggieProperty.resource;

            case SizeProperty.L:
                return GameManager.instance.lVeggieProperty.resource;

            case SizeProperty.M:
                return GameManager.instance.mVeggieProperty.resource;

            case SizeProperty.S:
                return GameManager.instance.sVeggieProperty.resource;

            default:
                return 0;
        }
    }
}

/// <summary>
/// isNull marks an empty slot, and kindOfSlot routes hover handling in BurgerIcon. The
/// parameterless constructor gives the same empty state as SetToNull.
/// </summary>
[System.Serializable]
public class ItemDetail
{
    public string itemName;
    public bool isNull;
    public string kindOfSlot;

    public ItemDetail()
    {
        this.itemName = "";
        isNull = true;
        kindOfSlot = "";
    }

    public void SetToNull()
    {
        this.itemName = "";
        isNull = true;
        kindOfSlot = "";
    }

    public ItemDetail(string _itemName, bool _isNull, string _kindOfSlot)
    {
        this.itemName = _itemName;
        this.isNull = _isNull;
        this.kindOfSlot = _kindOfSlot;
    }
}
