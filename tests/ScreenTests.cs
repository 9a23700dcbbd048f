/*
 * Drives the game through Play from its first screen and checks what the show command prints,
 * together with the state of GameLogic and Engine. It covers the start menu and its fade, language
 * switching, the calendar panel, the pause menu, the tutorial pictures, and the pulsing lights and
 * ambient sound. Play.Start sets English and full screen before starting the host, so each test
 * begins from the same language and window mode; Play.Run continues the same game. Printed
 * positions are pixels on the stub's 960 by 540 screen, so (480, 270) is its centre.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ScreenTests
{
    [Fact]
    public void AnyKeyOpensMenuAndStartImageFadesOut()
    {
        // After Return and 0.4 s, the Start button is shown and the start image is about half
        // faded, with its alpha between 0.4 and 0.6.
        var menu = Play.Start("key Return", "wait 0.4", "show");
        Assert.Contains("startGame (480, 320) startGame", menu);
        Assert.Matches(@"startImage \(480, 270\) startImage a=0\.[4-6]", menu);
        // At 1.2 s after the key, the image is almost transparent and the start screen object is
        // switched off.
        Play.Run("wait 0.8");
        Assert.True(GameLogic.instance.startImage.color.a < 0.1f);
        Assert.False(GameLogic.instance.startScreen.activeSelf);
    }

    [Fact]
    public void LanguageButtonsSwitchEveryText()
    {
        // This is the Russian label of the Start button; each later step checks another screen's
        // text in the chosen language.
        Assert.Contains("\"Играть\"", Play.Start("key Return", "click russianLang", "show"));
        Assert.Contains("В городе безработица.", Play.Run("click startGame", "show"));
        var game = Play.Run("key Return", "show");
        Assert.Contains("\"Сегодня Сатана просит вас заработать\"", game);
        Assert.Contains("\"Закрыть\"", game);
        var quest = Play.Run("click closeCalendarButton", "click questMan(Clone)", "show");
        Assert.Contains("\"Мои поля сохнут. Вызови дождь.\"", quest);
        Assert.Contains("\"Отказаться -10\"", quest);
        var book = Play.Run("click questHideButton", "click openBookButton", "show");
        Assert.Contains("\"Инструкция к ритуалам\"", book);
        Assert.Contains("\"Вызов дождя\"", book);
        // A fresh Play.Start sets English again, so this checks that picking English after Russian
        // restores the English label.
        Assert.Contains("\"Start\"", Play.Start("key Return", "click russianLang", "click englishLang", "show"));
    }

    [Fact]
    public void StartShowsStoryThenGameWithDailyTask()
    {
        Assert.Contains("In the city of unemployment.", Play.Start("key Return", "click startGame", "show"));
        // Five rituals start closed, and Rain call is one of the keys; the shop and book tests
        // rely on these names.
        Assert.Equal(5, QuestSystem.instance.opennedRituals.Count(pair => !pair.Value));
        Assert.True(QuestSystem.instance.opennedRituals.ContainsKey("Rain call"));
        var game = Play.Run("key Return", "show");
        // Return after the story leaves the opening screen and shows the day's charge of 50, with
        // the game paused until the panel is closed.
        Assert.DoesNotContain("openingScreen", game);
        Assert.Contains("dailyChargeText (480, 270) \"50\"", game);
        Assert.True(GameLogic.instance.isPause);
    }

    [Fact]
    public void CalendarButtonsOpenAndCloseDailyTaskPausing()
    {
        Play.Start(Play.intoGame);
        Assert.False(GameLogic.instance.isPause);
        var task = Play.Run("click openCalendarButton", "show");
        // Day 1 is printed at the top left; opening the panel pauses the game and closing it
        // unpauses.
        Assert.Contains("calendarText (140, 510) \"1\"", task);
        Assert.Contains("dailyChargeText (480, 270) \"50\"", task);
        Assert.True(GameLogic.instance.isPause);
        Assert.DoesNotContain("dailyTaskPanel", Play.Run("click closeCalendarButton", "show"));
        Assert.False(GameLogic.instance.isPause);
    }

    [Fact]
    public void EscapeTogglesPauseMenuOrClosesOpenPanel()
    {
        Play.Start(Play.intoGame);
        // While nothing else is open, Escape alternates the pause menu on and off.
        Assert.Contains("pauseMenu (480, 270)", Play.Run("key Escape", "show"));
        Assert.DoesNotContain("pauseMenu", Play.Run("key Escape", "show"));
        // Play.Start set full screen, so windowed here shows that the button toggled the mode.
        Assert.Contains("window windowed", Play.Run("key Escape", "click fullScreenButton", "show"));
        Play.Run("click continueButton");
        Assert.False(GameLogic.instance.isPause);
        // With the book open, Escape closes the book instead of opening the pause menu, and play
        // resumes.
        var closed = Play.Run("click openBookButton", "key Escape", "show");
        Assert.DoesNotContain("ritualBook", closed);
        Assert.DoesNotContain("pauseMenu", closed);
        Assert.False(GameLogic.instance.isPause);
        // Quit from the pause menu ends in Engine.quit, the flag that the stub's Application.Quit
        // sets.
        Play.Run("key Escape", "click quitButton");
        Assert.True(Engine.quit);
    }

    [Fact]
    public void MainMenuQuitEndsTheProgram()
    {
        Play.Start("key Return", "click quitGame");
        Assert.True(Engine.quit);
    }

    [Fact]
    public void SpaceReleaseShowsNextTutorialPictureThenHides()
    {
        // One Space press moves to the second tutorial picture, and two more remove the viewer.
        Assert.Contains("viewImage (480, 270) tutorial2", Play.Start("key Space", "show"));
        Assert.DoesNotContain("viewImage", Play.Run("key Space", "key Space", "show"));
    }

    [Fact]
    public void LightsPulseBetweenBoundsAndSoundsComeAndGo()
    {
        Play.Start();
        var light = Object.FindObjectOfType<LightPulse>().GetComponent<SpriteRenderer>();
        var glow = Object.FindObjectOfType<UILightPulse>().GetComponent<Image>();
        var alphas = new List<float>();
        var glowAlphas = new List<float>();
        // These are four samples 0.05 s apart. Distinct then OrderBy checks that the sprite light
        // takes only the alphas 0.5 and 1 and the UI glow only 0.1 and 0.5, with no value in
        // between.
        for (int i = 0; i < 4; i++)
        {
            Play.Run("wait 0.05");
            alphas.Add(light.color.a);
            glowAlphas.Add(glow.color.a);
        }
        Assert.Equal(new[] { 0.5f, 1f }, alphas.Distinct().OrderBy(a => a));
        Assert.Equal(new[] { 0.1f, 0.5f }, glowAlphas.Distinct().OrderBy(a => a));
        // About 19.2 s in, no sound is shown yet; one named sound appears by 20.7 s, and 3 s later
        // its SelfDestroyableAudio object is gone.
        Assert.DoesNotContain("sound sound", Play.Run("wait 19", "show"));
        Assert.Contains("sound sound", Play.Run("wait 1.5", "show"));
        Play.Run("wait 3");
        Assert.Null(Object.FindObjectOfType<SelfDestroyableAudio>());
    }
}
