/*
 * Drives whole games through the host's text commands and checks what the scenes show afterwards:
 * texts, slot icons, stock, money, stars and time scale. Run feeds each command to Program.Run in
 * order and returns everything those commands wrote as one string, which tests search with
 * Contains. StartGame begins each test at the menu and presses Play. Cook then clicks through the
 * three quick-time pages with each marker placed by hand, so the burger's sizes are fixed. The
 * engine classes keep their objects, time and input in static fields, so tests run one at a time
 * and StartGame resets the time scale.
 */
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;

// The engine stand-in plays one scene at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Plays the scenes that the start builds through its commands, and checks what the player sees.
public class GameTests
{
    // Marker values that give each size, indexed by SizeProperty (None, S, M, L, XL).
    static readonly float[] BunX = { 0, 300, 100, -100, -300 };
    static readonly float[] PattyScale = { 0, 0.6f, 0.9f, 1.1f, 1.4f };
    static readonly float[] VeggieAngle = { 0, 270, 180, 90, 10 };

    static AttributesManager Attributes => GameManager.instance.attributesManager;

    /// <summary>
    /// Output of earlier Run calls is not included, so a test that ends a call with show searches
    /// only what that call wrote.
    /// </summary>
    static string Run(params string[] commands)
    {
        StringWriter output = new StringWriter();
        foreach (string command in commands)
        {
            Program.Run(command, output);
        }
        return output.ToString();
    }

    static void StartGame()
    {
        // GiveUpShowsTheGameOverPageAtOnce leaves Time.timeScale at 0.05, and every played frame
        // is multiplied by it. Without this reset, a later test's waits would pass only a
        // twentieth of the time.
        Time.timeScale = 1;
        Program.Start();
        // The short wait gives frames for the scene asked for by the Play click to load at a
        // frame's end, and for its behaviours to wake and start.
        Run("click PlayButton", "wait 0.04");
    }

    /// <summary>
    /// GameObject.Find skips inactive objects, so this throws NullReferenceException when the named
    /// text is hidden or absent.
    /// </summary>
    static string Text(string name) => GameObject.Find(name).GetComponent<TextMeshProUGUI>().text;

    static BurgerIcon Icon(string name) => GameObject.Find(name).GetComponent<BurgerIcon>();

    // Cook, then the bun, patty and veggie clicks, each marker held where given.
    static void Cook(float bunX, float pattyScale, float veggieAngle)
    {
        QTEMain qte = GameManager.instance.qteElements;
        Run("click Cook");
        // Each marker's transform is set just before the click on its page; the bun and patty
        // markers' animators are turned off first.
        qte.bunMarkerAnim.enabled = false;
        qte.bunMarker.transform.localPosition = new Vector3(bunX, 150, 0);
        Run("click BunPage");
        qte.pattyMarkerAnim.enabled = false;
        qte.pattyMarker.transform.localScale = new Vector3(pattyScale, pattyScale, 1);
        Run("click PattyPage");
        qte.veggieMarker.transform.localEulerAngles = new Vector3(0, 0, veggieAngle);
        Run("click VeggiePage");
    }

    [Fact]
    public void PlayOpensTheGameAndTheSoundManagerStays()
    {
        Program.Start();
        // Last() takes the most recently made active SoundManager, since FindObjectsOfType lists
        // components in creation order. Assert.True then fails if the scene change destroyed it,
        // because a destroyed object converts to false.
        SoundManager sound = Object.FindObjectsOfType<SoundManager>().Last();
        Run("click PlayButton", "wait 0.04");
        Assert.Contains("Cook: [Cook]", Run("show"));
        Assert.Null(GameObject.Find("PlayButton"));
        Assert.True(sound);
    }

    [Fact]
    public void BuyingStockCostsItsPriceAndWarnsWithoutMoney()
    {
        StartGame();
        Assert.Contains("InfoDescription: Click to buy <color=red>10 Bread</color> for <color=blue>20  money</color>", Run("hover Bread", "show"));
        // The start money of 60 pays for all three at 20 each, leaving 0; each stock starts at 10
        // and gains 10, giving 20.
        Run("click Bread", "click Patty", "click Veggie");
        Assert.Equal(new[] { "0", "20", "20", "20" }, new[] { Text("Money"), Text("BunStock"), Text("PattyStock"), Text("VeggieStock") });
        Run("click Bread");
        Assert.Equal("Not enough Money", Text("Warning"));
        Assert.Equal("20", Text("BunStock"));
        // The warning is still found after 3.9 seconds and gone by 4.1, so it stays up for about
        // four seconds.
        Run("wait 3.9");
        Assert.NotNull(GameObject.Find("Warning"));
        Run("wait 0.2");
        Assert.Null(GameObject.Find("Warning"));
    }

    [Fact]
    public void CookingFillsTheFirstFreeSlotAndWarnsWhenItCannot()
    {
        StartGame();
        // 100, 0.9 and 270 give M, M and S. The cost 4 + 6 + 1 is each part's price at its own
        // size, and the stocks drop from 10 by 2, 2 and 1.
        Cook(100, 0.9f, 270);
        BurgerIcon burger = Icon("Tray0");
        Assert.Equal((SizeProperty.M, SizeProperty.M, SizeProperty.S), (burger.bunProperties.bunSize, burger.pattyProperties.pattySize, burger.veggieCheeseProperty.veggieSize));
        Assert.Equal(4 + 6 + 1, burger.totalCost);
        Assert.Equal(new[] { "8", "8", "9" }, new[] { Text("BunStock"), Text("PattyStock"), Text("VeggieStock") });
        Assert.Contains("Tray0: [BurgerComplete]", Run("show"));

        Cook(300, 0.6f, 270);
        Cook(300, 0.6f, 270);
        // After three burgers the tray is full, so this fourth Cook is refused with the tray
        // warning.
        Run("click Cook");
        Assert.Equal("Tray is full,try deleting or serving to Customer to cook", Text("Warning"));
        // Emptying the bun stock by passing the negated total to UpdateBun makes the next Cook
        // report the missing resources instead of the full tray.
        Attributes.UpdateBun(-Attributes._totalBun);
        Run("click Cook");
        Assert.Equal("Not enough Resources", Text("Warning"));
    }

    [Fact]
    public void ACustomerComesToAFreeSpotAndShowsItsOrder()
    {
        StartGame();
        // Within 1.5 seconds one customer has arrived and taken the first spot, at (-4, 0, 0).
        Run("wait 1.5");
        Customer customer = Object.FindObjectsOfType<Customer>().Single();
        BurgerIcon order = Icon("Customer0");
        Assert.Equal(new Vector3(-4, 0, 0), customer.transform.position);
        Assert.Equal(customer.charName, order.burgerDetail.itemName);
        Assert.Equal(customer.currentIcon, order.icon.sprite);
        CustomerRequirement wanted = customer.requirements;
        Assert.Equal((wanted.bunSize, wanted.pattySize, wanted.veggieSize), (order.bunProperties.bunSize, order.pattyProperties.pattySize, order.veggieCheeseProperty.veggieSize));
        Assert.Contains("Customer " + customer.charName + " at (-4.00, 0.00, 0.00)", Run("show"));
    }

    [Fact]
    public void HoveringShowsEachPopUpAndLeavingHidesIt()
    {
        StartGame();
        // 100, 0.9 and 180 give M for all three parts, costing 12.
        Cook(100, 0.9f, 180);
        Run("wait 1.5");
        string tray = Run("hover Tray0", "show");
        Assert.Contains("BunSize: Bread : M", tray);
        Assert.Contains("Cost: Cost : 12", tray);
        string customer = Run("hover Customer0", "show");
        Assert.Contains("CustomerName: " + Icon("Customer0").burgerDetail.itemName, customer);
        Assert.DoesNotContain("BurgerName", customer);
        string delete = Run("hover Delete", "show");
        Assert.Contains("InfoDescription: Drag Burger here to delete.Deleting gives <color=red>50%</color> of the burger money", delete);
        Assert.DoesNotContain("CustomerName", delete);
        // No pop-up owner lies under the point 960, 1000, so no InfoName line is shown.
        Assert.DoesNotContain("InfoName", Run("hover 960 1000", "show"));
    }

    [Fact]
    public void ServingAMatchingBurgerPaysItsCostAndSendsTheCustomerAway()
    {
        StartGame();
        Run("wait 1.5");
        BurgerIcon order = Icon("Customer0");
        Customer customer = order.currentCustomer;
        // The tables turn the order's sizes back into marker values, so the cooked burger matches
        // the customer on all three parts.
        Cook(BunX[(int)order.bunProperties.bunSize], PattyScale[(int)order.pattyProperties.pattySize], VeggieAngle[(int)order.veggieCheeseProperty.veggieSize]);
        // A full match pays the burger's whole cost.
        float money = Attributes._money + Icon("Tray0").totalCost;
        string shown = Run("drag Tray0 Customer0", "wait 0.04", "show");
        Assert.Equal(money, Attributes._money);
        Assert.Contains("Emoticon: [Happy]", shown);
        Assert.Contains("Tray0: [Empty]", shown);
        Assert.Contains("Customer0: [Empty]", shown);
        Assert.Contains("Rating: Rating: 3.0/3", shown);
        Assert.Contains("CustomersServed: Customers Served: 1", shown);
        Assert.False(ShopManager.instance.positions[0].isTaken);
        Run("wait 1.5");
        // This relies on a destroyed object converting to false; the served customer is gone
        // within the next 1.5 seconds.
        Assert.False(customer);
    }

    [Fact]
    public void DeletingABurgerPaysBackHalfItsCostAndClearsItsSlot()
    {
        StartGame();
        // -100, 1.1 and 90 make an L burger costing 18. Deleting returns half of it, 9, on top of
        // the start money of 60, giving 69.
        Cook(-100, 1.1f, 90);
        string shown = Run("drag Tray0 Delete", "wait 0.04", "show");
        Assert.Contains("Money: 69", shown);
        Assert.Contains("Tray0: [Empty]", shown);
        Assert.True(Icon("Tray0").burgerDetail.isNull);
    }

    [Fact]
    public void FullSpotsCountDownToGameOverAndRestartGoesBackToTheMenu()
    {
        StartGame();
        // 21 seconds fill the customer spots and start the countdown shown in GameOverCondition;
        // 10 more end the game.
        Run("wait 21");
        Assert.StartsWith("Customers full,Game Overs in: ", Text("GameOverCondition"));
        Assert.Null(GameObject.Find("GameOverPage"));
        Run("wait 10");
        Assert.StartsWith("Final Rating: ", Text("FinalRating"));
        Assert.Equal("Total Customers Served: 0", Text("FinalCustomers"));
        Run("click Restart", "wait 0.04");
        Assert.NotNull(GameObject.Find("PlayButton"));
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void GiveUpShowsTheGameOverPageAtOnce()
    {
        StartGame();
        Run("click GiveUp");
        Assert.Equal("Total Customers Served: 0", Text("FinalCustomers"));
        Assert.Equal(0.05f, Time.timeScale);
    }

    // Each quick-time step sizes its part by the marker's range, and the burger costs and uses the
    // property of each part's own size.
    [Theory]
    [InlineData(-300, 1.4f, 10, SizeProperty.XL, SizeProperty.XL, SizeProperty.XL, 25, 4, 5, 4)]
    [InlineData(-100, 1.1f, 90, SizeProperty.L, SizeProperty.L, SizeProperty.L, 18, 3, 4, 3)]
    [InlineData(100, 0.9f, 180, SizeProperty.M, SizeProperty.M, SizeProperty.M, 12, 2, 2, 2)]
    [InlineData(300, 0.6f, 270, SizeProperty.S, SizeProperty.S, SizeProperty.S, 6, 1, 1, 1)]
    [InlineData(450, 0.3f, 350, SizeProperty.None, SizeProperty.None, SizeProperty.XL, 5, 0, 0, 4)]
    public void QuickTimeStepsSizeEachPartByItsRange(float bunX, float pattyScale, float veggieAngle, SizeProperty bun, SizeProperty patty, SizeProperty veggie, float cost, float bunUsed, float pattyUsed, float veggieUsed)
    {
        StartGame();
        // In the last row, 450 and 0.3 fall outside every range and give None, which uses no
        // stock. 350 counts as XL like 10, so the cost of 5 is the XL veggie alone.
        Cook(bunX, pattyScale, veggieAngle);
        BurgerIcon burger = Icon("Tray0");
        Assert.Equal((bun, patty, veggie), (burger.bunProperties.bunSize, burger.pattyProperties.pattySize, burger.veggieCheeseProperty.veggieSize));
        Assert.Equal(cost, burger.totalCost);
        // Each stock starts at 10, so each expected value is 10 minus that part's use. Buns and
        // veggies use 1, 2, 3 and 4 from S to XL, while a patty uses one more at L and XL.
        Assert.Equal((10 - bunUsed, 10 - pattyUsed, 10 - veggieUsed), (Attributes._totalBun, Attributes._totalPatty, Attributes._totalVeggie));
    }

    [Theory]
    [InlineData(0, 60, "Sad")]
    [InlineData(2, 66, "Poker")]
    [InlineData(3, 70, "Happy")]
    public void ServingPaysAShareOfTheCostForEachMatchingSize(int matches, float money, string face)
    {
        StartGame();
        Run("wait 1.5");
        BurgerIcon order = Icon("Customer0");
        CustomerRequirement wanted = new CustomerRequirement { bunSize = order.bunProperties.bunSize, pattySize = order.pattyProperties.pattySize, veggieSize = order.veggieCheeseProperty.veggieSize };
        // Matches are built from the veggie outward: one match is the veggie only, two add the
        // patty, three add the bun.
        CustomerRequirement served = new CustomerRequirement { bunSize = matches > 2 ? wanted.bunSize : SizeProperty.None, pattySize = matches > 1 ? wanted.pattySize : SizeProperty.None, veggieSize = matches > 0 ? wanted.veggieSize : SizeProperty.None };
        // CompareRequirements is called directly with a total of 10 and the start money of 60. No
        // match pays nothing, two matching parts pay 6 and all three pay the full 10, and each
        // match counts as one star.
        ShopManager.instance.CompareRequirements(wanted, served, 10, order);
        Assert.Equal(money, Attributes._money);
        Assert.Equal(face, ShopManager.instance.emoticanImage.sprite.name);
        Assert.Equal(matches, GameManager.instance.totalStarsGained);
    }

    [Fact]
    public void ADropOnASlotThatTakesNoBurgerLeavesItInTheTray()
    {
        StartGame();
        Cook(-100, 1.1f, 90);
        // Neither drop moves the burger: Customer1 holds no customer after 1.5 seconds, and the
        // tray slot does not take the dropped burger.
        Run("wait 1.5", "drag Tray0 Customer1", "drag Tray0 Tray1", "wait 0.04");
        Assert.Equal(18, Icon("Tray0").totalCost);
        Assert.True(Icon("Tray1").burgerDetail.isNull);
        Assert.Contains("Tray0: [BurgerComplete]", Run("show"));
        // Money stays at the start money of 60, since neither drop paid or refunded anything.
        Assert.Equal("60", Text("Money"));
    }
}
