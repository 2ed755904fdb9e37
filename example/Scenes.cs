/*
 * The Menu and Game scenes, built in code as their scene files would hold them: the objects, their
 * components and every field the scripts read. The screen is 1920 x 1080 with the origin bottom left;
 * a UI object's position is its screen position. Sprites are blank placeholders named for what they
 * show.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// The PlayButton sits at screen centre and calls Menu.GoToGame.
    /// </summary>
    public static void BuildMenu()
    {
        new GameObject("EventSystem").AddComponent<EventSystem>();
        Transform canvas = MakeCanvas("Canvas", true);
        Menu menu = new GameObject("Menu").AddComponent<Menu>();
        MakeButton("PlayButton", canvas, 960, 540, menu.GoToGame);
        new GameObject("SoundManager").AddComponent<SoundManager>();
    }

    public static void BuildGame()
    {
        new GameObject("EventSystem").AddComponent<EventSystem>();
        Transform canvas = MakeCanvas("Canvas", true);

        // The text fields display the numbers held in the underscore fields: 60 money and 10 of
        // each stock to start.
        AttributesManager attributes = new GameObject("AttributesManager").AddComponent<AttributesManager>();
        attributes.money = MakeText("Money", canvas, 150, 1040);
        attributes.totalBun = MakeText("BunStock", canvas, 350, 1040);
        attributes.totalPatty = MakeText("PattyStock", canvas, 550, 1040);
        attributes.totalVeggie = MakeText("VeggieStock", canvas, 750, 1040);
        attributes._money = 60;
        attributes._totalBun = 10;
        attributes._totalPatty = 10;
        attributes._totalVeggie = 10;

        // The veggie marker is made before the GameManager, so that it updates first.
        Transform initialPage = MakeImage("InitialPage", canvas, 960, 540, 800, 400).transform;
        // The four pages share one screen spot, and only InitialPage starts active.
        // GameManager.ChangeCookState switches between them.
        Transform bunPage = MakeImage("BunPage", canvas, 960, 540, 800, 400).transform;
        Transform pattyPage = MakeImage("PattyPage", canvas, 960, 540, 800, 400).transform;
        Transform veggiePage = MakeImage("VeggiePage", canvas, 960, 540, 800, 400).transform;
        bunPage.gameObject.SetActive(false);
        pattyPage.gameObject.SetActive(false);
        veggiePage.gameObject.SetActive(false);
        // The bun marker's x sweeps from -400 to 400 at 400 units a second, across the four
        // 200-wide bands set below. One way takes 2 seconds.
        GameObject bunMarker = MakeMarker("BunMarker", bunPage, false, -400, 400, 400);
        // The patty marker's scale sweeps from 0.5 to 1.5 at 0.5 a second, covering the four size
        // ranges set below.
        GameObject pattyMarker = MakeMarker("PattyMarker", pattyPage, true, 0.5f, 1.5f, 0.5f);
        VeggieMarkerRotate veggieMarker = MakeImage("VeggieMarker", veggiePage, 0, 150, 20, 100).gameObject.AddComponent<VeggieMarkerRotate>();
        veggieMarker.rotateSpeed = 3;

        GameManager gameManager = new GameObject("GameManager").AddComponent<GameManager>();
        gameManager.attributesManager = attributes;
        // The QTE fields are filled in place on the QTEMain object that the GameManager holds.
        QTEMain qte = gameManager.qteElements;
        qte.initialPage = initialPage.gameObject;
        qte.bunPage = bunPage.gameObject;
        qte.bunMarker = bunMarker;
        qte.bunMarkerAnim = bunMarker.GetComponent<Animator>();
        qte.xlPositionRange = new Vector2(-400, -200);
        qte.lPositionRange = new Vector2(-200, 0);
        qte.mPositionRange = new Vector2(0, 200);
        qte.sPositionRange = new Vector2(200, 400);
        qte.pattyPage = pattyPage.gameObject;
        qte.pattyMarker = pattyMarker;
        qte.pattyMarkerAnim = pattyMarker.GetComponent<Animator>();
        qte.xlSizeRange = new Vector2(1.25f, 1.5f);
        qte.lSizeRange = new Vector2(1, 1.25f);
        qte.mSizeRange = new Vector2(0.75f, 1);
        qte.sSizeRange = new Vector2(0.5f, 0.75f);
        qte.veggiePage = veggiePage.gameObject;
        qte.veggieMarker = veggieMarker;
        // ExecuteQTE reads the XL pair as a wrapped arc: 0 to 45 or 315 to 360 degrees.
        qte.xlRotationRange = new Vector2(45, 315);
        qte.lRotationRange = new Vector2(45, 135);
        qte.mRotationRange = new Vector2(135, 225);
        qte.sRotationRange = new Vector2(225, 315);
        // These write into the GameManager's existing property objects as (cost, resource).
        // CheckToSeeResources requires stock of at least the XL resource: 4 buns, 5 patties and 4
        // veggies, which the starting 10 of each covers.
        SetProperty(gameManager.xlBunProperty, 8, 4);
        SetProperty(gameManager.lBunProperty, 6, 3);
        SetProperty(gameManager.mBunProperty, 4, 2);
        SetProperty(gameManager.sBunProperty, 2, 1);
        SetProperty(gameManager.xlPattyProperty, 12, 5);
        SetProperty(gameManager.lPattyProperty, 9, 4);
        SetProperty(gameManager.mPattyProperty, 6, 2);
        SetProperty(gameManager.sPattyProperty, 3, 1);
        SetProperty(gameManager.xlVeggieProperty, 5, 4);
        SetProperty(gameManager.lVeggieProperty, 3, 3);
        SetProperty(gameManager.mVeggieProperty, 2, 2);
        SetProperty(gameManager.sVeggieProperty, 1, 1);
        gameManager.burgerCompletedSprite = Blank("BurgerComplete");
        gameManager.burgerIncompleteSprite = Blank("BurgerIncomplete");
        gameManager.emptySprite = Blank("Empty");
        gameManager.deleteMoneyPerc = 50;
        gameManager.rating = MakeText("Rating", canvas, 1300, 1040);
        gameManager.customersServed = MakeText("CustomersServed", canvas, 1650, 1040);
        // The Cook button sits at the centre of the initial page, screen 960,540. MakeButton tags
        // it QTEVoid, so a click on it is left to the button and not treated as a QTE step.
        qte.cookButton = MakeButton("Cook", initialPage, 0, 0, gameManager.StartCooking);

        for (int i = 0; i < 3; i++)
        {
            // The three tray slots sit at x 700, 900 and 1100; GameManager.Start numbers them in
            // this order.
            gameManager.burgerIcons.Add(MakeIcon("Tray" + i, canvas, 700 + 200 * i, 200, gameManager.emptySprite, new Vector3(0.5f, 0.45f, 0)));
        }
        BurgerIcon delete = MakeIcon("Delete", canvas, 1400, 200, Blank("Delete"), new Vector3(0.73f, 0.45f, 0));
        delete.burgerDetail = new ItemDetail("Delete", false, "Delete");
        // Purchase tiles stack at x 100 with y 800, 650 and 500, each for 10 items, at prices 20,
        // 30 and 10.
        MakePurchase("Bread", canvas, 800, 10, 20);
        MakePurchase("Patty", canvas, 650, 10, 30);
        MakePurchase("Veggie", canvas, 500, 10, 10);

        ShopManager shop = new GameObject("ShopManager").AddComponent<ShopManager>();
        for (int i = 0; i < 3; i++)
        {
            // The customer icons sit at x 1400, 1600 and 1800. Shop positions are at x -4, 0 and 4
            // with z 0; the matching initial positions are 10 units back at z -10.
            shop.customerIcons.Add(MakeIcon("Customer" + i, canvas, 1400 + 200 * i, 900, gameManager.emptySprite, new Vector3(0.83f, 0.6f, 0)));
            shop.positions.Add(new PositionInShop { position = new Vector3(4 * i - 4, 0, 0) });
            shop.initializePositions.Add(new Vector3(4 * i - 4, 0, -10));
        }
        Transform prefabs = new GameObject("Prefabs").transform;
        // With their parent inactive, the customer templates stay out of play and out of
        // GameObject.Find and FindObjectsOfType.
        prefabs.gameObject.SetActive(false);
        // The three men share one pair of name lists and the three women share another.
        string[] men = { "Big", "Old", "Tall" }, menNames = { "Tom", "Sam", "Joe" };
        string[] women = { "Little", "Young", "Kind" }, womenNames = { "Ann", "Mia", "Zoe" };
        shop.manOne = MakeCustomer("ManOne", prefabs, men, menNames);
        shop.manTwo = MakeCustomer("ManTwo", prefabs, men, menNames);
        shop.manThree = MakeCustomer("ManThree", prefabs, men, menNames);
        shop.womanOne = MakeCustomer("WomanOne", prefabs, women, womenNames);
        shop.womanTwo = MakeCustomer("WomanTwo", prefabs, women, womenNames);
        shop.womanThree = MakeCustomer("WomanThree", prefabs, women, womenNames);
        shop.intervalTime = 10;
        shop.happy = Blank("Happy");
        shop.sad = Blank("Sad");
        shop.poker = Blank("Poker");
        // Both the Image and its GameObject are stored, and the emoticon starts hidden.
        shop.emoticanImage = MakeImage("Emoticon", canvas, 1150, 900, 100, 100);
        shop.emoticon = shop.emoticanImage.gameObject;
        shop.emoticon.SetActive(false);
        shop.gameOverCondition = MakeText("GameOverCondition", canvas, 960, 1000);
        shop.gameOverCondition.gameObject.SetActive(false);
        MakeButton("GiveUp", canvas, 1800, 60, shop.GiveUp);
        // The final texts and the Restart button are attached while the page is active; the whole
        // page is hidden afterwards.
        Transform gameOverPage = MakeImage("GameOverPage", canvas, 960, 540, 1000, 600).transform;
        shop.gameOverPage = gameOverPage.gameObject;
        shop.gameOverRating = MakeText("FinalRating", gameOverPage, 0, 100);
        shop.gameOverCustomers = MakeText("FinalCustomers", gameOverPage, 0, 0);
        MakeButton("Restart", gameOverPage, 0, -150, shop.RestartGame);
        shop.gameOverPage.SetActive(false);

        CommonDataManager common = new GameObject("CommonDataManager").AddComponent<CommonDataManager>();
        // Each pop-up panel starts parked off screen. Its child fields sit at local offsets inside
        // the 300-square panel.
        Transform burgerPanel = MakePopUp("BurgerPopUp", canvas);
        BurgerPopUp burgerPopUp = common.burgerPopUp = burgerPanel.gameObject.AddComponent<BurgerPopUp>();
        burgerPopUp.burgerName = MakeText("BurgerName", burgerPanel, 0, 120);
        burgerPopUp.icon = MakeImage("BurgerPicture", burgerPanel, 0, 70, 60, 60);
        burgerPopUp.bunFrame = MakeImage("BunFrame", burgerPanel, 0, 20, 250, 30);
        burgerPopUp.bunSize = MakeText("BunSize", burgerPanel, 0, 20);
        burgerPopUp.pattyFrame = MakeImage("PattyFrame", burgerPanel, 0, -20, 250, 30);
        burgerPopUp.pattySize = MakeText("PattySize", burgerPanel, 0, -20);
        burgerPopUp.veggieFrame = MakeImage("VeggieFrame", burgerPanel, 0, -60, 250, 30);
        burgerPopUp.veggieSize = MakeText("VeggieSize", burgerPanel, 0, -60);
        burgerPopUp.costFrame = MakeImage("CostFrame", burgerPanel, 0, -100, 250, 30);
        // The cost text sits at 0,0 inside CostPanel, which lies over CostFrame at -100.
        burgerPopUp.cost = MakeText("Cost", Make("CostPanel", burgerPanel, 0, -100).transform, 0, 0);
        burgerPopUp.burgerIncomplete = new Color(1, 0, 0, 1);
        burgerPopUp.burgerComplete = new Color(0, 1, 0, 1);
        Transform infoPanel = MakePopUp("InfoPopUp", canvas);
        InfoPopUp infoPopUp = common.infoPopUp = infoPanel.gameObject.AddComponent<InfoPopUp>();
        infoPopUp.itemName = MakeText("InfoName", infoPanel, 0, 120);
        infoPopUp.icon = MakeImage("InfoPicture", infoPanel, 0, 60, 60, 60);
        infoPopUp.description = MakeText("InfoDescription", infoPanel, 0, -40);
        Transform customerPanel = MakePopUp("CustomerPopUp", canvas);
        CustomerPopUp customerPopUp = common.customerPopUp = customerPanel.gameObject.AddComponent<CustomerPopUp>();
        customerPopUp._name = MakeText("CustomerName", customerPanel, 0, 120);
        customerPopUp.icon = MakeImage("CustomerPicture", customerPanel, 0, 60, 60, 60);
        customerPopUp.requirements = MakeText("CustomerOrder", customerPanel, 0, -40);
        TextMeshProUGUI warning = MakeText("Warning", canvas, 960, 960);
        // The WarningManager lives on the warning text's own object. It stays hidden until
        // StartCooking activates it.
        common.warningManager = warning.gameObject.AddComponent<WarningManager>();
        common.warningManager.warningTxt = warning;
        warning.gameObject.SetActive(false);

        // The dragged burger lies on a canvas of its own that the DragManager does not raycast.
        DragManager dragManager = new GameObject("DragManager").AddComponent<DragManager>();
        // The drag icon starts far off screen at x -2045. Only the main canvas's raycaster is
        // added to the DragManager's list.
        dragManager.draggableItemIcon = MakeIcon("Draggable", MakeCanvas("DragCanvas", false), -2045, 0, gameManager.emptySprite, Vector3.zero);
        dragManager.m_RaycasterList.Add(canvas.GetComponent<GraphicRaycaster>());
    }

    /// <summary>
    /// The sprite carries only a name, which Show prints in brackets.
    /// </summary>
    static Sprite Blank(string name) => new Sprite { name = name };

    /// <summary>
    /// With a null parent the object stays at the root. Width and height default to 0 for
    /// containers and texts.
    /// </summary>
    static GameObject Make(string name, Transform parent, float x, float y, float width = 0, float height = 0)
    {
        GameObject obj = new GameObject(name);
        obj.transform.SetParent(parent);
        obj.transform.localPosition = new Vector3(x, y, 0);
        obj.GetComponent<RectTransform>().sizeDelta = new Vector2(width, height);
        return obj;
    }

    /// <summary>
    /// Only a raycasting canvas gets a GraphicRaycaster, which BuildGame later hands to the
    /// DragManager.
    /// </summary>
    static Transform MakeCanvas(string name, bool raycast)
    {
        GameObject canvas = Make(name, null, 0, 0);
        if (raycast)
        {
            canvas.AddComponent<GraphicRaycaster>();
        }
        return canvas.transform;
    }

    static Image MakeImage(string name, Transform parent, float x, float y, float width, float height, Sprite sprite = null)
    {
        Image image = Make(name, parent, x, y, width, height).AddComponent<Image>();
        // Without a given sprite, the image gets a blank named after the object, so Show prints
        // "Name: [Name]".
        image.sprite = sprite ?? Blank(name);
        return image;
    }

    static TextMeshProUGUI MakeText(string name, Transform parent, float x, float y)
    {
        return Make(name, parent, x, y).AddComponent<TextMeshProUGUI>();
    }

    static Transform MakePopUp(string name, Transform canvas)
    {
        // Parked at 5000,5000, outside the bounds Show prints, with a blank sprite named "PopUp".
        return MakeImage(name, canvas, 5000, 5000, 300, 300, Blank("PopUp")).transform;
    }

    static Button MakeButton(string name, Transform parent, float x, float y, UnityAction onClick)
    {
        GameObject obj = MakeImage(name, parent, x, y, 200, 80).gameObject;
        // GameManager.IsMouseHoverUI checks this tag on the selected object, so clicks on any
        // button here are not taken as QTE input.
        obj.tag = "QTEVoid";
        Button button = obj.AddComponent<Button>();
        button.onClick.AddListener(onClick);
        return button;
    }

    static BurgerIcon MakeIcon(string name, Transform parent, float x, float y, Sprite sprite, Vector3 popUpOffset)
    {
        Image image = MakeImage(name, parent, x, y, 150, 150, sprite);
        // The EventTrigger is present before BurgerIcon is added. The same Image is stored as the
        // icon's image.
        image.gameObject.AddComponent<EventTrigger>();
        BurgerIcon icon = image.gameObject.AddComponent<BurgerIcon>();
        icon.icon = image;
        icon.popUpOffset = popUpOffset;
        return icon;
    }

    static void MakePurchase(string name, Transform parent, float y, int count, float price)
    {
        // Purchase tiles are 120 square at x 100; the item's sprite is the tile's own blank
        // sprite.
        Image image = MakeImage(name, parent, 100, y, 120, 120);
        image.gameObject.AddComponent<EventTrigger>();
        ResourcePurchase purchase = image.gameObject.AddComponent<ResourcePurchase>();
        purchase.itemImage = image.sprite;
        purchase.itemName = name;
        purchase.itemNumber = count;
        purchase.totalMoney = price;
        purchase.popUpOffset = new Vector3(0.2f, 0.65f, 0);
    }

    static GameObject MakeMarker(string name, Transform page, bool scale, float from, float to, float speed)
    {
        // Markers start at local 0,150 on their page. MarkerClip.Update reads the Animator on
        // every frame, so both components are added.
        GameObject marker = MakeImage(name, page, 0, 150, 20, 100).gameObject;
        marker.AddComponent<Animator>();
        MarkerClip clip = marker.AddComponent<MarkerClip>();
        clip.scale = scale;
        clip.from = from;
        clip.to = to;
        clip.speed = speed;
        return marker;
    }

    /// <summary>
    /// Writes into the given object, so the GameManager's own property objects change.
    /// </summary>
    static void SetProperty(BurgerProperty property, float cost, float resource)
    {
        property.cost = cost;
        property.resource = resource;
    }

    static GameObject MakeCustomer(string name, Transform prefabs, string[] prefixes, string[] suffixes)
    {
        GameObject prefab = Make(name, prefabs, 0, 0);
        // Templates sit at local z -10 under the inactive Prefabs object.
        prefab.transform.localPosition = new Vector3(0, 0, -10);
        Customer customer = prefab.AddComponent<Customer>();
        // Two looks, A and B, each with its own icon sprite and a child model object at local 0,1.
        foreach (string look in new[] { "A", "B" })
        {
            customer.characterIconsAndModels.Add(new CharacterIconsAndModel { charIcon = Blank(name + look), model = Make(name + "Model" + look, prefab.transform, 0, 1) });
        }
        customer.prefixNames.AddRange(prefixes);
        customer.suffixNames.AddRange(suffixes);
        return prefab;
    }
}

// Stands in for the animation clips that the bun and patty markers' Animators would play (missing
// art): the marker's x, or its scale, sweeps to and fro between from and to while the Animator is
// enabled.
public class MarkerClip : MonoBehaviour
{
    /// <summary>
    /// When true, the sweep drives uniform x-y scale; otherwise it drives local x.
    /// </summary>
    public bool scale;
    public float from, to, speed;
    /// <summary>
    /// Distance covered along the to-and-fro path; it pauses while the Animator is disabled, so the
    /// sweep resumes where it stopped.
    /// </summary>
    float travelled;

    void Update()
    {
        if (!GetComponent<Animator>().enabled)
        {
            return;
        }
        // The path repeats every 2*(to-from). For the bun marker, -400 to 400, that is 1600 units,
        // or 4 seconds at 400 a second.
        travelled = (travelled + speed * Time.deltaTime) % (2 * (to - from));
        // Outward while travelled is under the span, back after it. Example for the bun marker:
        // travelled 1000 gives -400 + (1600 - 1000) = 200.
        float value = from + (travelled < to - from ? travelled : 2 * (to - from) - travelled);
        if (scale)
        {
            transform.localScale = new Vector3(value, value, 1);
        }
        else
        {
            // Only x changes; y is kept and z is set to 0.
            transform.localPosition = new Vector3(value, transform.localPosition.y, 0);
        }
    }
}
