/*
 * Lets the player drag a finished burger from one UI slot onto another with the left mouse button.
 * While the button is held and the pointer has moved, each frame raycasts through the listed
 * GraphicRaycasters and records the topmost hit. It looks for a BurgerIcon on the hit object, its
 * parent or its grandparent. If nothing is held and that icon has bun, patty and veggie added and
 * a named burger detail, its data is copied into the shared draggableItemIcon, which then follows
 * the cursor. On release the drop target is found the same way, and IsPossibleToFitToSlot serves a
 * tray burger to a customer or deletes it for a partial refund.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using TMPro;

public class DragManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance to run Awake; later instances leave it unchanged.
    /// </summary>
    public static DragManager instance;
    /// <summary>
    /// The floating icon drawn under the cursor; Update does nothing while it is unassigned. An id
    /// of -100 means no burger is picked up.
    /// </summary>
    public BurgerIcon draggableItemIcon;
    /// <summary>
    /// The source slot's icon for the current drag; cleared on release.
    /// </summary>
    public BurgerIcon draggableItemIconRef;

    [SerializeField] public PointerEventData m_PointerEventData;

    public EventSystem m_EventSystem;

    /// <summary>
    /// Checked in list order each frame, so a hit from a later raycaster overwrites lastHitObj from
    /// an earlier one.
    /// </summary>
    public List<GraphicRaycaster> m_RaycasterList = new List<GraphicRaycaster>();

    public enum DragType
    {
        none,
        item
    }

    /// <summary>
    /// Screen position where the button went down, used to ignore holds that have barely moved.
    /// </summary>
    private Vector3 clickPosition;
    /// <summary>
    /// Set true before each raycast pass and false on any hit, so a miss clears lastHitObj only
    /// when no earlier raycaster in the same pass hit.
    /// </summary>
    private bool shouldBeNull;
    private string lastHitName;

    /// <summary>
    /// Topmost UI object under the pointer on the last held frame; used as the drop target on
    /// release.
    /// </summary>
    public GameObject lastHitObj;
    public bool isDragging;

    public DragType dragType;
    private Vector3 offset;
    private Vector3 viewPoint;
    private Vector3 screenPoint;

    private RectTransform rect;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }
    // Start is called before the first frame update
    void Start()
    {

    }


    void Update()
    {
        if (draggableItemIcon == null) { return; }

        if (Input.GetMouseButtonDown(0))
        {
            clickPosition = Input.mousePosition;
        }

        if (Input.GetMouseButton(0))
        {
            // Example: press at (100,100) with the mouse now at (100.3,100) gives 0.3, under 0.5,
            // so the frame ends here, also skipping TryDragging.
            if ((clickPosition - Input.mousePosition).magnitude < .5f)
            {
                return;
            }

            // Finds the EventSystem lazily; without one the frame is skipped.
            if (!m_EventSystem) { m_EventSystem = FindObjectOfType<EventSystem>(); if (m_EventSystem == null) { return; } }

            m_PointerEventData = new PointerEventData(m_EventSystem);
            m_PointerEventData.position = Input.mousePosition;
            shouldBeNull = true;
            foreach (GraphicRaycaster gr in m_RaycasterList)
            {
                // Null check just in case 
                if (m_PointerEventData != null && gr)
                {
                    List<RaycastResult> results = new List<RaycastResult>();
                    gr.Raycast(m_PointerEventData, results);
                    if (results.Count > 0)
                    {
                        // Only the first, topmost result is used for the hit name, the drop target
                        // and the source lookup.
                        AdjustDataBaseOnDragPosition(results[0].gameObject.name);
                        lastHitObj = results[0].gameObject;
                        shouldBeNull = false;

                        // While nothing is held, the id is reset on every hit so the pickup check
                        // below can pass.
                        if (!isDragging)
                        {
                            draggableItemIcon.id = -100;
                        }
                        if (results[0].gameObject.GetComponent<BurgerIcon>() && !isDragging)
                        {
                            draggableItemIconRef = results[0].gameObject.GetComponent<BurgerIcon>();
                        }
                        //For Customer object
                        if (results[0].gameObject.transform.parent && results[0].gameObject.transform.parent.GetComponent<BurgerIcon>() && !isDragging)
                        {
                            draggableItemIconRef = results[0].gameObject.transform.parent.GetComponent<BurgerIcon>();
                        }
                        //For Cookbook
                        else if (results[0].gameObject.transform.parent)
                        {
                            if (results[0].gameObject.transform.parent.transform.parent)
                            {
                                if (results[0].gameObject.transform.parent.transform.parent.GetComponent<BurgerIcon>() && !isDragging)
                                {
                                    draggableItemIconRef = results[0].gameObject.transform.parent.transform.parent.GetComponent<BurgerIcon>();
                                }
                            }
                        }

                        // Pickup needs no burger held and a source with all three ingredients
                        // added.
                        if (draggableItemIcon.id == -100 && draggableItemIconRef && draggableItemIconRef.burgerDetail != null  && draggableItemIconRef.bunProperties.isBunAdded && draggableItemIconRef.pattyProperties.isPattyAdded && draggableItemIconRef.veggieCheeseProperty.isVeggieAdded)
                        {
                            // An empty or unnamed burger ends the whole Update for this frame,
                            // including release handling and TryDragging.
                            if (draggableItemIconRef.burgerDetail.isNull || string.IsNullOrEmpty(draggableItemIconRef.burgerDetail.itemName)) { return; }

                            draggableItemIcon.id = draggableItemIconRef.id;

                            draggableItemIcon.SetItemDetail(draggableItemIconRef);

                            offset = draggableItemIconRef.transform.position - Input.mousePosition;
                            dragType = DragType.item;
                            isDragging = true;
                            AdjustData();
                        }
                    }
                    else
                    {
                        if (shouldBeNull && lastHitObj)
                        {
                            lastHitObj = null;
                        }
                    }
                }
            }
        }

        if (Input.GetMouseButtonUp(0) && isDragging)
        {
            TryResetDragging();
        }

        TryDragging();
    }

    /// <summary>
    /// Stores the latest hit name, returning early when it has not changed.
    /// </summary>
    private void AdjustDataBaseOnDragPosition(string hitName)
    {
        if (lastHitName == hitName)
        {
            return;
        }
        lastHitName = hitName;
    }

    private void AdjustData()
    {
        // Restores the floating icon to unit scale when a drag starts.
        draggableItemIcon.transform.localScale = new Vector3(1, 1, 1);
    }

    private void TryResetDragging()
    {
        switch (dragType)
        {
            case DragType.item:
                {
                    // Parks the floating icon at a fixed position before the drop is resolved.
                    draggableItemIcon.transform.position = new Vector3(-2045, 0, 0);
                    if (lastHitObj && draggableItemIconRef)
                    {
                        BurgerIcon currentData = null;

                        // Unlike pickup, the hit object's own BurgerIcon wins over its parent's
                        // here.
                        if (lastHitObj.GetComponent<BurgerIcon>())
                        {
                            currentData = lastHitObj.GetComponent<BurgerIcon>();
                        }
                        else if (lastHitObj.transform.parent && lastHitObj.transform.parent.GetComponent<BurgerIcon>())
                        {
                            currentData = lastHitObj.transform.parent.GetComponent<BurgerIcon>();
                        }
                        else if (lastHitObj.transform.parent && lastHitObj.transform.parent.transform.parent && lastHitObj.transform.parent.transform.parent.GetComponent<BurgerIcon>())
                        {
                            currentData = lastHitObj.transform.parent.transform.parent.GetComponent<BurgerIcon>();
                        }

                        if (currentData != null)
                        {
                            IsPossibleToFitToSlot(currentData);
                        }
                    }

                    break;
                }

        }
        // Runs for every drag type so the next press can start a new pickup.
        draggableItemIcon.id = -100;
        draggableItemIconRef = null;
        isDragging = false;
    }

    /// <summary>
    /// Returns true without side effects when both slots have the same kind. A "Tray" burger
    /// dropped on a non-empty "Customer" is compared against that customer's sizes through
    /// ShopManager, and the tray is emptied. A "Tray" burger dropped on "Delete" refunds part of
    /// its cost and empties the tray. Every other pairing returns false.
    /// </summary>
    public bool IsPossibleToFitToSlot(BurgerIcon toFitAt)
    {
        if (toFitAt.burgerDetail.kindOfSlot == draggableItemIconRef.burgerDetail.kindOfSlot)
        {
            return true;
        }
        else if (draggableItemIconRef.burgerDetail.kindOfSlot == "Tray")
        {
            if(toFitAt.burgerDetail.kindOfSlot == "Customer" || toFitAt.burgerDetail.kindOfSlot == "Delete")
            {
                // A customer slot whose detail is null falls through to false.
                if (toFitAt.burgerDetail.kindOfSlot == "Customer" && !toFitAt.burgerDetail.isNull)
                {
                    CustomerRequirement draggableRequirement = new CustomerRequirement();
                    draggableRequirement.bunSize = draggableItemIconRef.bunProperties.bunSize;
                    draggableRequirement.pattySize = draggableItemIconRef.pattyProperties.pattySize;
                    draggableRequirement.veggieSize = draggableItemIconRef.veggieCheeseProperty.veggieSize;

                    CustomerRequirement toFitAtRequirement = new CustomerRequirement();
                    toFitAtRequirement.bunSize = toFitAt.bunProperties.bunSize;
                    toFitAtRequirement.pattySize = toFitAt.pattyProperties.pattySize;
                    toFitAtRequirement.veggieSize = toFitAt.veggieCheeseProperty.veggieSize;

                    ShopManager.instance.CompareRequirements(toFitAtRequirement, draggableRequirement, draggableItemIconRef.totalCost,toFitAt);
                    draggableItemIconRef.SetToNull("Tray");
                    return true;
                }
                else if (toFitAt.burgerDetail.kindOfSlot == "Delete")
                {
                    // Example: deleteMoneyPerc 25 and totalCost 30 give 7.5, truncated to 7 by the
                    // cast.
                    float totalCost = GameManager.instance.deleteMoneyPerc * draggableItemIconRef.totalCost / 100;
                    int finalCost = (int)totalCost;
                    GameManager.instance.attributesManager.UpdateMoney(finalCost);
                    draggableItemIconRef.SetToNull("Tray");
                    return true;
                }
            }
        }

        return false;
    }

    void TryDragging()
    {
        if (!isDragging) { return; }

        switch (dragType)
        {
            case DragType.item:
                {
                    viewPoint = Input.mousePosition;
                    screenPoint = new Vector3((viewPoint.x * 1920), (viewPoint.y * 1080));

                    screenPoint = Input.mousePosition;

                    // Caches the floating icon's RectTransform on first use.
                    if (rect == null)
                    {
                        rect = draggableItemIcon.GetComponent<RectTransform>();
                    }

                    // The raw mouse pixel position becomes the anchored position each frame.
                    rect.anchoredPosition = new Vector3(screenPoint.x, screenPoint.y, 0f);
                    // Keeps the icon on the canvas plane by zeroing any local depth.
                    if (rect.transform.localPosition.z != 0f)
                    {
                        rect.transform.localPosition = new Vector3(rect.transform.localPosition.x, rect.transform.localPosition.y, 0);
                    }
                    break;
                }
        }
    }
}
