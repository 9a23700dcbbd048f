/*
 * Plays a day of visitors who bring quests: their arrival in two slots, selecting one to show its
 * quest, and rejecting it for a cost. It also covers payment for a cast ritual and the day's end,
 * where Satan takes the goal or the game is lost. Tests check money, QuestSystem counters and the
 * printed panels. Money starts at 100, and the first rejection costs 10.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class VisitorTests
{
    /// <summary>
    /// Rejects the two visitors, waits until they have gone, and selects the day's third.
    /// </summary>
    static readonly string[] rejectTwoSelectThird =
    {
        "click questMan(Clone) 1", "click questRejectButton", "click questMan(Clone) 2", "click questRejectButton",
        "wait 5", "click questMan(Clone)"
    };

    [Fact]
    public void DayQuestsComeAsVisitorsIntoTwoFreedSlotsWhileUnpaused()
    {
        // After 2 s unpaused, two visitors stand in the slots at x 156 and 264.
        var arrived = Play.Start(Play.intoGame.Concat(new[] { "wait 2", "show" }).ToArray());
        Assert.Matches(@"questMan\(Clone\) \(156, 270\) visitor\d", arrived);
        Assert.Matches(@"questMan\(Clone\) \(264, 270\) visitor\d", arrived);
        // One second after a rejection taskIndexInDay reads 2. It stays 2 through 3 s while the
        // calendar panel pauses the game, and becomes 3 as soon as the panel closes.
        Play.Run("click questMan(Clone)", "click questRejectButton", "wait 1");
        Assert.Equal(2, QuestSystem.instance.taskIndexInDay);
        Play.Run("click openCalendarButton", "wait 3");
        Assert.Equal(2, QuestSystem.instance.taskIndexInDay);
        Play.Run("click closeCalendarButton");
        Assert.Equal(3, QuestSystem.instance.taskIndexInDay);
    }

    [Fact]
    public void ClickingVisitorShowsQuestUntilClickedAgainOrHidden()
    {
        Play.Start(Play.intoGame);
        var selected = Play.Run("click questMan(Clone)", "show");
        // Selecting the first visitor shows the Rain call request and a reject button costing 10.
        Assert.Contains("\"My fields are drying up. Call the rain.\"", selected);
        Assert.Contains("\"Reject -10\"", selected);
        // Clicking the same visitor again, pressing the hide button, or clicking while the
        // calendar panel has paused the game each leaves no quest panel.
        Assert.DoesNotContain("questPanel", Play.Run("click questMan(Clone)", "show"));
        Assert.DoesNotContain("questPanel", Play.Run("click questMan(Clone)", "click questHideButton", "show"));
        Assert.DoesNotContain("questPanel", Play.Run("click openCalendarButton", "click questMan(Clone)", "show"));
    }

    [Fact]
    public void RejectPaysCostAndVisitorLeavesAndBelowZeroLoses()
    {
        Play.Start(Play.intoGame);
        var first = Object.FindObjectOfType<QuestMan>();
        // Rejecting takes 10 from 100. The visitor leaves at once, and its object is gone after 5
        // s.
        Assert.Contains("moneyText (60, 510) \"90\"", Play.Run("click questMan(Clone)", "click questRejectButton", "show"));
        Assert.False(first.isIn);
        Play.Run("wait 5");
        Assert.True(first == null);
        // With 5, the rejection cost takes money below zero, so the end panel appears.
        Inventory.instance.money = 5;
        var second = Object.FindObjectOfType<QuestMan>();
        Assert.Contains("endPanel", Play.Run("click questMan(Clone)", "click questRejectButton", "show"));
        Assert.False(second.isIn);
    }

    [Fact]
    public void CastingAskedRitualPaysRewardAndVisitorLeavesThanking()
    {
        Play.Start(Play.intoGame);
        var visitor = Object.FindObjectOfType<QuestMan>();
        // Candle and two herbs cast Rain call, which this visitor asked for: the 80 left after the
        // items plus a reward of 40 gives 120.
        var paid = Play.Run(Play.Lay(3, 1, 1).Concat(new[] { "click applyButton", "show" }).ToArray());
        Assert.Contains("moneyText (60, 510) \"120\"", paid);
        Assert.Contains("sound coinsSound", paid);
        Assert.Contains("thankYouDescText", paid);
        Assert.False(visitor.isIn);
    }

    [Fact]
    public void DayEndWithdrawsGoalAndContinueOpensNextDay()
    {
        Play.Start(Play.intoGame);
        // Rejecting the third visitor ends the day. Satan takes the goal of 50 and 15 is left, so
        // the three rejections cost 35 together.
        var satan = Play.Run(rejectTwoSelectThird.Concat(new[] { "click questRejectButton", "show" }).ToArray());
        Assert.Contains("satanaSayText (480, 300) \"50\"", satan);
        Assert.Contains("moneyText (60, 510) \"15\"", satan);
        // Continuing opens day 2 with a charge of 60.
        var next = Play.Run("click satanaSayButton", "show");
        Assert.Contains("calendarText (140, 510) \"2\"", next);
        Assert.Contains("dailyChargeText (480, 270) \"60\"", next);
    }

    [Fact]
    public void DayEndWithMoneyEqualToGoalLoses()
    {
        Play.Start(Play.intoGame);
        Play.Run(rejectTwoSelectThird);
        // Money is set so that exactly 50 remain after this rejection. Equal to the goal still
        // loses: the end panel shows and Satan's panel does not.
        Inventory.instance.money = 50 + QuestSystem.instance.GetRejectMoney();
        var end = Play.Run("click questRejectButton", "show");
        Assert.Contains("endPanel", end);
        Assert.DoesNotContain("satanaSayPanel", end);
    }

    [Fact]
    public void EndButtonReloadsStartScreenKeepingLanguage()
    {
        Play.Start("key Return", "click russianLang", "click startGame", "key Return", "click closeCalendarButton");
        // With 0, one rejection ends the game. The end text stays Russian, and the reloaded start
        // menu keeps the Russian label.
        Inventory.instance.money = 0;
        Assert.Contains("\"Сатана не доволен вами!\"", Play.Run("click questMan(Clone)", "click questRejectButton", "show"));
        var again = Play.Run("click endButton", "show");
        Assert.Contains("startImage (480, 270) startImage", again);
        Assert.DoesNotContain("endPanel", again);
        Assert.Contains("\"Играть\"", Play.Run("key Return", "show"));
    }

    [Fact]
    public void ApplyPaysOnlyMatchingSlotAndRejectNeedsSelection()
    {
        // When called directly after 0.1 s, Curse, asked for by nobody, pays 0. Rain call pays 40
        // once, and a second Apply for it pays 0.
        Play.Start(Play.intoGame.Append("wait 0.1").ToArray());
        var rain = new Dictionary<string, int> { ["candle"] = 1, ["herbs"] = 2 };
        var curse = new Dictionary<string, int> { ["skull"] = 1, ["blood"] = 1, ["bone"] = 1, ["candle"] = 2 };
        Assert.Equal(0, QuestSystem.instance.Apply(curse));
        Assert.Equal(40, QuestSystem.instance.Apply(rain));
        Assert.Equal(0, QuestSystem.instance.isPaid);
        Assert.Equal(0, QuestSystem.instance.Apply(rain));
        // Reject with no visitor selected leaves one quest counted active. Money is still 100, so
        // neither the direct Apply nor this Reject changed it.
        QuestSystem.instance.Reject();
        Assert.Equal(1, QuestSystem.instance.numberOfAtiveQuest);
        Assert.Equal(100, Inventory.instance.money);
    }
}
