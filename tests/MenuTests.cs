/*
 * Checks the menus through the same Play harness: which screen first launch opens for the device
 * language, the ticker and play box on the main menu, the buttons that open screens and slide
 * drawers, fallback of texts to English, and how popups and the tutorial block other buttons.
 */
using System;
using UnityEngine;
using Xunit;

public class MenuTests : Play
{
    [Fact]
    public void FirstLaunchInASupportedLanguageOpensThePracticeTutorial()
    {
        Start(SystemLanguage.English);

        // First launch in a supported language enters GameMode -9 with the tutorial popup.
        Assert.Equal(-9, Menus.GameMode);
        Assert.True(Shown("Popup"));
        Assert.StartsWith("Swipe up from the ball", Text("PopupText"));
    }

    [Fact]
    public void UnsupportedLanguageOpensTheMainMenuWithTickerAndPlayBox()
    {
        Start();
        // Dismisses the welcome popup and walks the first tutorial steps to reach the play box.
        Run("press PopupExit", "press TickerGetMore", "press StorePrize", "press MainPlay", "wait 1");

        Assert.Equal(0, Menus.GameMode);
        Assert.True(Shown("Main") && Shown("Ticker") && Shown("Play"));
        // These are the starting values of a new profile.
        Assert.Equal("50", Text("TickerCurrency"));
        Assert.Equal("Level 1", Text("TickerLevel"));
        Assert.Equal("0", Text("TickerFriends"));
        Assert.Equal("0%", Text("TickerPopularity"));
        Assert.StartsWith("Exhibition:", Text("PlayBoxBody"));
        Assert.Contains("\n", Text("PlayBoxBody"));

        // The menu camera drifts.
        var Before = Host.Camera.transform.position;
        Run("wait 1");
        Assert.NotEqual(Before, Host.Camera.transform.position);
    }

    [Fact]
    public void MenuButtonsOpenTheirScreensAndSlideTheirDrawers()
    {
        StartAtMenu();

        // Each button must show its screen and slide only its own drawer to x 0, while the other
        // three sit at -100.
        foreach (var (Button, Screen, Drawer) in new[] { ("MainEquipment", "Categories", 1), ("MainTrophies", "Accolades", 2), ("MainGames", "More", 3), ("MainPlay", "Play", 0) })
        {
            Run("press " + Button, "wait 1");
            Assert.True(Shown(Screen), Screen);
            for (var i = 0; i < 4; i++)
                Assert.Equal(i == Drawer ? 0 : -100, Ui("Drawers" + i).guiTexture.pixelInset.x);
        }

        Run("press TickerGetMore");
        Assert.True(Shown("Store"));

        Run("press MainPlay");
        SignIn();
        Run("press TickerFriend");
        Assert.True(Shown("Friend"));
        // The friend code shown is the server's code for the signed-in alias.
        Assert.Equal(MatchServer.Code("Ben"), Text("FriendMyBoxCode"));

        // The More screen's badge goes away and stays away.
        Assert.False(Ui("MainMoreBadge").guiTexture.enabled);
        Run("restart", "wait 1");
        // The badge stays hidden after a restart, so its dismissal is saved.
        Assert.False(Ui("MainMoreBadge").guiTexture.enabled);
    }

    [Fact]
    public void TheDeviceLanguagePicksTheTextsAndOthersFallBackToEnglish()
    {
        Start(SystemLanguage.Spanish);
        Assert.Equal("Spanish", Game.Language);
        Assert.StartsWith("Desliza hacia arriba", Text("PopupText"));
        Assert.StartsWith("Amistoso", Text("PlayBoxBody"));

        // Japanese falls back to English, and a key without a text returns the key itself.
        Host.Start(SystemLanguage.Japanese);
        Assert.Equal("English", Game.Language);
        Assert.Equal("Week", Loc.L("Week"));
        Assert.Equal("NoSuchKey", Loc.L("NoSuchKey"));
    }

    [Fact]
    public void APopupAndTheTutorialLetOnlyTheirButtonsWork()
    {
        Start();
        Assert.True(Shown("Popup"));

        // The welcome popup blocks the ticker.
        Run("press TickerGetMore");
        Assert.False(Shown("Store"));

        // Then the tutorial allows only the flashing button, and counts its presses.
        Run("press PopupExit", "press MainEquipment");
        // During the tutorial a button other than the flashing one does nothing, and TutorialState
        // stays 0.
        Assert.False(Shown("Categories"));
        Assert.Equal(0, Menus.TutorialState);
        Run("press TickerGetMore");
        Assert.True(Shown("Store"));
        Assert.Equal(1, Menus.TutorialState);
        // Store items cannot be bought during this tutorial step.
        Assert.DoesNotContain("Store:", Run("press StoreOverlay0"));

        // A two-button popup closes with either button and passes it on.
        Run("press StorePrize", "press MainPlay", "press PlaySeason", "press PopupExit", "press PlaySeason", "press SeasonNTeamButton0", "press SeasonRNew");
        Assert.True(Shown("PopupTwo"));
        // The second button closes the popup and leaves the season screen open with GameMode still
        // 0.
        Run("press SeasonRPlay", "press PopupTwo2");
        Assert.Equal(0, Menus.GameMode);
        Assert.False(Shown("PopupTwo"));
        Assert.True(Shown("SeasonR"));
    }
}
