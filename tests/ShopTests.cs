/*
 * Checks buying, dragging and laying items, casting at the altar, the ritual book and its recipes,
 * and a few QuestSystem and Inventory methods called directly. The prices below follow from the
 * asserted money. The player starts with 100, a candle costs 10 and a herb 5, and a recipe starts
 * at 30 and rises by 15 with each one bought. The altar sits near screen point (480, 190), which
 * is where Play.Lay drops each bought item.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class ShopTests
{
    [Fact]
    public void ShopRowIsCentredCheapestFirstAndSlotBuysWhenMoneyCovers()
    {
        // Six shop icons sit on one row at y 40, 62 or 63 pixels apart and centred on the screen:
        // the middle pair at 449 and 511 averages 480.
        var shop = Play.Start(Play.intoGame.Append("show").ToArray());
        Assert.Equal(new[] { "(324, 40) herbs", "(386, 40) feather", "(449, 40) candle", "(511, 40) bone", "(574, 40) blood", "(636, 40) skull" },
            Regex.Matches(shop, "itemIcon (.*)").Select(m => m.Groups[1].Value));
        Assert.Contains("costText (449, 15) \"10\"", shop);
        // Slot 3 is the candle. Buying takes its 10 at once, and the bought item is then drawn at
        // the mouse position set here.
        Play.Run("click itemSpawner(Clone) 3");
        Input.mousePosition = new Vector3(700, 400);
        var dragged = Play.Run("show");
        Assert.Contains("candle(Clone) (700, 400) candle", dragged);
        Assert.Contains("moneyText (60, 510) \"90\"", dragged);
        // After dropping the candle away from the altar, money is set to 4. That cannot cover the
        // 5 herbs, so no herb appears and money stays 4.
        Play.Run("drop 700 400");
        Inventory.instance.money = 4;
        Assert.DoesNotContain("herbs(Clone)", Play.Run("click itemSpawner(Clone) 1", "show"));
        Assert.Equal(4, Inventory.instance.money);
    }

    [Fact]
    public void ItemReleasedOnAltarLaysThereAndElsewhereIsRefunded()
    {
        Play.Start(Play.intoGame);
        // A candle and two herbs make Rain call. They line up at y 110, the altar sprite turns to
        // altar2 and the description names the ritual; after 3 s the sprite is back to altar1.
        var laid = Play.Run(Play.Lay(3, 1, 1).Append("show").ToArray());
        Assert.Contains("candle(Clone) (418, 110) candle", laid);
        Assert.Contains("herbs(Clone) (480, 110) herbs", laid);
        Assert.Contains("herbs(Clone) (543, 110) herbs", laid);
        Assert.Contains("ritualDesc (480, 250) \"Rain call\"", laid);
        Assert.Contains("altar (480, 189) altar2", laid);
        Assert.Contains("altar (480, 189) altar1", Play.Run("wait 3", "show"));
        // The laid items cost 10 + 5 + 5, leaving 80. The skull dropped at (900, 400), away from
        // the altar, is refunded, so money is still 80.
        Assert.Contains("moneyText (60, 510) \"80\"", Play.Run("click itemSpawner(Clone) 6", "drop 900 400", "show"));
    }

    [Fact]
    public void ApplyCastsRitualNobodyAsksForAndClearsAltar()
    {
        Play.Start(Play.intoGame);
        // Skull, blood, bone and two candles make Curse, and casting it opens that ritual in the
        // book. Money ends at 20, the altar empties to altar0 and the description goes blank.
        var cast = Play.Run(Play.Lay(6, 5, 4, 3, 3).Concat(new[] { "click applyButton", "show" }).ToArray());
        Assert.True(QuestSystem.instance.opennedRituals["Curse"]);
        Assert.Contains("moneyText (60, 510) \"20\"", cast);
        Assert.Contains("altar (480, 189) altar0", cast);
        Assert.Contains("ritualDesc (480, 250) \"\"", cast);
        Assert.Contains("sound castSound", cast);
    }

    [Fact]
    public void BookListsRitualsBySizeWithOpenItemsAndScrolls()
    {
        Play.Start(Play.intoGame);
        var book = Play.Run("click openBookButton", "show");
        Assert.True(GameLogic.instance.isPause);
        // Titles are read from the text lines printed at x 280, in the order the book lists them.
        Assert.Equal(new[] { "Rain call", "Love spell", "Healing", "Curse", "Summon demon" },
            Regex.Matches(book, "text \\(280, \\d+\\) \"(.*)\"").Select(m => m.Groups[1].Value));
        // In the row at y 353 the candle is drawn while the next slot shows only its background;
        // the feather appears only once buyButton 2 is clicked.
        Assert.Contains("candle(Clone) (468, 353) candle", book);
        Assert.Contains("itemUIBackground(Clone) (530, 353)", book);
        Assert.DoesNotContain("feather(Clone)", book);
        // A wheel step of -0.05 moves the book to y 582.5, and a step of -1 stops at 850.
        Play.Run("scroll -0.05");
        Assert.Equal(582.5f, RitualBook.instance.transform.position.y);
        Play.Run("scroll -1");
        Assert.Equal(850f, RitualBook.instance.transform.position.y);
        // Setting the value directly works because the scrollbar fires onValueChanged on any
        // change. Value 0 brings Rain call back to y 415.
        RitualBook.instance.scrollbar.value = 0;
        Assert.Contains("text (280, 415) \"Rain call\"", Play.Run("show"));
        Assert.DoesNotContain("ritualBook", Play.Run("click closeBookButton", "show"));
        Assert.False(GameLogic.instance.isPause);
    }

    [Fact]
    public void BuyingRecipeOpensRitualAndRaisesPrice()
    {
        Play.Start(Play.intoGame);
        // The first recipe costs 30, leaving 70. The next price shown is 45, the feather appears
        // in that ritual's row, and four of the five buy buttons remain.
        var bought = Play.Run("click openBookButton", "click buyButton 2", "show");
        Assert.Contains("moneyText (60, 510) \"70\"", bought);
        Assert.Contains("costText (740, 353) \"45\"", bought);
        Assert.Contains("feather(Clone) (530, 353) feather", bought);
        Assert.Equal(4, Regex.Matches(bought, "buyButton ").Count);
        // Rain call at 45 leaves 25, and the price rises by 15 again to 60.
        Play.Run("click buyButton 1");
        Assert.True(QuestSystem.instance.opennedRituals["Rain call"]);
        Assert.Equal(25, Inventory.instance.money);
        Assert.Equal(60, QuestSystem.instance.currentCost);
    }

    [Fact]
    public void CheckNeedsTheSameItemsInTheSameCounts()
    {
        // Key order does not matter; a missing item, an extra item or a different count each fails
        // the check.
        Play.Start();
        var ritual = new Dictionary<string, int> { ["candle"] = 1, ["herbs"] = 2 };
        Assert.True(QuestSystem.instance.Check(new Dictionary<string, int> { ["herbs"] = 2, ["candle"] = 1 }, ritual));
        Assert.False(QuestSystem.instance.Check(new Dictionary<string, int> { ["herbs"] = 2 }, ritual));
        Assert.False(QuestSystem.instance.Check(new Dictionary<string, int> { ["candle"] = 1, ["herbs"] = 2, ["bone"] = 1 }, ritual));
        Assert.False(QuestSystem.instance.Check(new Dictionary<string, int> { ["candle"] = 1, ["herbs"] = 3 }, ritual));
    }

    [Fact]
    public void UseItemSpendsDownToZeroButNotBelow()
    {
        Play.Start();
        // The candle's prefab is found by label, so the test does not depend on prefab order.
        var candle = Array.FindIndex(Inventory.instance.itemPrefabs, prefab => prefab.GetComponent<Item>().itemData.label == "candle");
        // 10 covers one candle exactly, leaving 0. A second use is refused and does not take money
        // below 0.
        Inventory.instance.money = 10;
        Assert.True(Inventory.instance.UseItem(candle));
        Assert.Equal(0, Inventory.instance.money);
        Assert.False(Inventory.instance.UseItem(candle));
        Assert.Equal(0, Inventory.instance.money);
    }

    [Fact]
    public void BuyReceiptRefusesWithoutMoneyAndForOpenOrUnknownRituals()
    {
        // 29 is one short of the first price of 30. An open ritual and an unknown name are refused
        // too, and neither money nor price changes.
        Play.Start("key Return", "click startGame");
        Inventory.instance.money = 29;
        Assert.False(QuestSystem.instance.BuyReceipt("Curse"));
        Inventory.instance.money = 100;
        QuestSystem.instance.opennedRituals["Curse"] = true;
        Assert.False(QuestSystem.instance.BuyReceipt("Curse"));
        Assert.False(QuestSystem.instance.BuyReceipt("Unknown"));
        Assert.Equal(100, Inventory.instance.money);
        Assert.Equal(30, QuestSystem.instance.currentCost);
    }
}
