using System.Globalization;
using System.Linq;
using Prime31;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MainMenuTests : GameTest
{
    [Fact]
    public void FadeAsksForTheSceneOnceAtFullCoverThenRemovesItself()
    {
        // No scene is loaded first: Fade must create its own "Fader" object. The checks at 0.4 s,
        // 0.6 s and 1.2 s in total require no request by 0.4 s and exactly one "Garage" request,
        // with the fader gone, by 1.2 s.
        Initiate.Fade("Garage", Color.black, 2);
        Engine.Play(0.4f);
        Assert.Empty(Application.levelsAsked);
        Engine.Play(0.2f);
        Assert.NotNull(GameObject.Find("Fader"));
        Engine.Play(0.6f);
        Assert.Equal(new[] { "Garage" }, Application.levelsAsked);
        Assert.Null(GameObject.Find("Fader"));
    }

    [Fact]
    public void AnalyticsEventsLogTheirScreensAndTimingsUnlessDisabledOrGone()
    {
        AnalyticsManager analytics = Add<AnalyticsManager>();
        GoogleAnalyticsV4 ga = analytics.googleAnalytics = Add<GoogleAnalyticsV4>();
        Load();
        analytics.OnLevelWin();
        analytics.OnMenuEnable("Shop");
        // Hits are compared in full and in order; the level win logs both a screen and a timing
        // hit, both with 0.
        Assert.Equal(new[] { "screen \"Level Win 0\"", "timing \"Level Time \" 0", "screen \"Menu View Shop\"" }, ga.hits);
        // Init runs while disable is set, then the GoogleAnalyticsV4 object is destroyed, so
        // OnLap(3) must add no hit and the count stays at 3.
        analytics.disable = true;
        analytics.Init();
        analytics.disable = false;
        Object.Destroy(ga.gameObject);
        analytics.OnLap(3);
        Assert.Equal(3, ga.hits.Count);
    }

    [Fact]
    public void SignInCheckOpensTheNotLoggedMenuUntilThePlayerSignsIn()
    {
        GPGSActions gpgs = Add<GPGSActions>();
        CheckLoggedUI check = Add<CheckLoggedUI>();
        check.currentMenu = Make();
        check.nextMenu = Make(false);
        check.notLoggedMenu = Make(false);
        Load();
        // Before sign-in only the not-logged menu may be shown; after AuthUser the same call opens
        // nextMenu.
        check.CheckSignStatusAndLoadMenu();
        Assert.True(check.notLoggedMenu.activeSelf && !check.currentMenu.activeSelf && !check.nextMenu.activeSelf);
        gpgs.AuthUser();
        check.CheckSignStatusAndLoadMenu();
        Assert.True(check.nextMenu.activeSelf);
    }

    [Fact]
    public void SubmittedScoresShowOnTheirLeaderboard()
    {
        GPGSActions gpgs = Add<GPGSActions>();
        gpgs.lead_ID = "combo";
        MPLevelManager levels = Add<MPLevelManager>();
        levels.leaderboardIds = new[] { "level_1", "level_2" };
        levels.selectedLevelIndex = 1;
        Load();
        // Both scores are read back from the log text, so the shown board must carry the score
        // last submitted under its id.
        gpgs.SubmitScoreForLeaderboard("level_2", 95);
        gpgs.SubmitLeaderboardScore(4200);
        levels.ShowLeaderboardForSelectedLevelIndex();
        levels.ShowLeaderboardForEndless("combo");
        Assert.Contains("showing board level_2 [95]", log.ToString());
        Assert.Contains("showing board combo [4200]", log.ToString());
    }

    [Fact]
    public void MultiplayerMatchLoadsItsSceneSendsAndEndsOnQuit()
    {
        GPGSActions gpgs = Add<GPGSActions>();
        MP_GameManager mp = gpgs.gameObject.AddComponent<MP_GameManager>();
        GameManager game = Add<GameManager>();
        MPLevelManager levels = Add<MPLevelManager>();
        levels.selectedLevelIndex = 1;
        Load();
        levels.StartMuliplayerForSelectedLevelIndex();
        // Selected index 1 is stored as "Level 2", one above the index.
        Assert.Equal("Level 2", PlayerPrefs.GetString("P_SelectedLevelGameObjectName"));
        Engine.Play(0.1f);
        Assert.Contains("GameSceneMP", Application.levelsAsked);
        // Under de-DE a comma is the decimal mark, so the expected "0.5" and "1.00" require the
        // messages to be formatted independently of the current culture.
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        gpgs.SendInputUnreliable(0.5f, 1, 0);
        gpgs.SendPositionUnreliable(true);
        gpgs.SendCarIdReliable(2);
        gpgs.SendTransformUnreliable("T", 1, 2, 3, 0, 90, 0, 0, 0, 0, 0.25f, 1, 0, false, 4);
        Assert.Equal(new[] { "I,0.5,1,0", "P,True", "C,2", "T,1.00,2.00,3.00,0.00,90.00,0.00,0.00,0.00,0.00,0.25,1.00,0.00,False,4" }, GPGMultiplayer.sentMessages);

        GPGMultiplayerManager.DeliverMessage("p_other", "PlayerQuit");
        // A "PlayerQuit" from the other player ends the game and marks a disconnect quit; the 0.1
        // s of play beforehand is why the last-message time must exceed 0.1.
        Assert.True(gpgs._isGameOver && mp.disconnectQuit && gpgs._lastMessageTime > 0.1f);
        gpgs.QuitMatch();
        Assert.Equal("PlayerQuit", GPGMultiplayer.sentMessages.Last());
        // Quitting sends "PlayerQuit" as the last message and ends the local game as a failure.
        Assert.False(game.inGame);
        Assert.Contains("Game ended: Fail", log.ToString());
    }

    [Fact]
    public void ArenaStartWritesItsModeAndAsksForAnAdThenItsSceneAfterTheDelay()
    {
        Add<AdManager>();
        MPLevelManager levels = Add<MPLevelManager>();
        Load();
        levels.StartArenaSurvival("Survival");
        // Choosing survival stores isSurvival "Yes", isSpecial "No" and scene "Level 1".
        Assert.Equal(new[] { "Yes", "No", "Level 1" }, new[] { "isSurvival", "isSpecial", "SceneIndex" }.Select(k => PlayerPrefs.GetString("P_" + k)));
        // By 1.3 s the interstitial has been shown but no scene asked; the "Survival" scene is
        // asked only between 1.3 s and 1.5 s.
        Engine.Play(1.3f);
        Assert.Contains("interstitial shown", log.ToString());
        Assert.Empty(Application.levelsAsked);
        Engine.Play(0.2f);
        Assert.Equal(new[] { "Survival" }, Application.levelsAsked);
    }

    [Fact]
    public void TimeTrialAsksForItsSceneAtOnce()
    {
        MPLevelManager levels = Add<MPLevelManager>();
        Add<GPGSActions>();
        levels.selectedLevelIndex = 2;
        Load();
        // Index 2 maps to "Level 3", and the scene is asked with no time played.
        levels.StartTimeTrialForSelectedLevelIndex();
        Assert.Equal("Level 3", PlayerPrefs.GetString("P_SceneIndex"));
        Assert.Equal(new[] { "GameSceneSP" }, Application.levelsAsked);
    }
}

public class CoinShopTests : GameTest
{
    MenuHandlerMainMenu menus;
    BillingHandler shop;

    /// <summary>
    /// The skus list "big" before "small", with rewards 600 and 100 in the same order; an empty
    /// publicKey stands for a store without billing.
    /// </summary>
    void Build(string publicKey)
    {
        GoogleIAB.products["small"] = "$0.99";
        GoogleIAB.products["big"] = "$4.99";
        Add<AdManager>();
        menus = Add<MenuHandlerMainMenu>();
        menus.entranceMenu = menus.currentMenu = Make();
        menus.getCoinsMenuDone = Make(false);
        menus.getCoinsMenuError = Make(false);
        menus.showroom = Make();
        menus.upgradeRoom = Make(false);
        menus.customizeRoom = Make(false);
        shop = Add<BillingHandler>();
        shop.billingPublicKey = publicKey;
        shop.skus = new[] { "big", "small" };
        shop.rewards = new[] { 600, 100 };
        shop.buyButtons = new[] { Make(), Make() };
        shop.priceLabel = new[] { Add<Text>(), Add<Text>() };
        Load();
    }

    [Fact]
    public void SupportedBillingShowsSortedPricesAndAnUnpaidPurchaseFails()
    {
        Build("key");
        // The buy buttons stay hidden until billing answers, which must happen within 1.1 s of
        // play.
        Assert.DoesNotContain(shop.buyButtons, b => b.activeSelf);
        Engine.Play(1.1f);
        Assert.All(shop.buyButtons, b => Assert.True(b.activeSelf));
        // Prices come out cheapest first, "$0.99" then "$4.99", though the skus list "big" first.
        Assert.Equal(new[] { "$0.99", "$4.99" }, shop.priceLabel.Select(t => t.text));
        shop.BuySkuByIndex(0);
        Engine.Frame(0.02f);
        // With no payment set up, buying index 0 must show the error menu and leave the entrance
        // menu.
        Assert.True(menus.getCoinsMenuError.activeSelf && !menus.entranceMenu.activeSelf);
    }

    [Fact]
    public void UnsupportedBillingKeepsTheBuyButtonsHidden()
    {
        Build("");
        Engine.Play(1.1f);
        Assert.False(shop.isBillingSupported);
        Assert.DoesNotContain(shop.buyButtons, b => b.activeSelf);
    }

    [Fact]
    public void ConsumingWithNothingBoughtAsksTheStoreNothing()
    {
        Build("key");
        int pending = Engine.coroutines.Count;
        shop.ConsumeSkuProduct();
        // With nothing bought, consuming starts no new coroutine, so the count of pending
        // coroutines is unchanged.
        Assert.Equal(pending, Engine.coroutines.Count);
    }

    [Fact]
    public void PaidPurchaseStopsAdsAndConsumingItAddsItsCoins()
    {
        Build("key");
        PlayerPrefs.SetInt("P_PlayerCoins", 40);
        // payNextPurchase makes the store report the next purchase as paid.
        GoogleIABManager.payNextPurchase = true;
        shop.BuySkuByIndex(0);
        Engine.Frame(0.02f);
        Assert.True(menus.getCoinsMenuDone.activeSelf);
        AdManager.I.DisplayInterstitial();
        Assert.DoesNotContain("interstitial shown", log.ToString());
        shop.ConsumeSkuProduct();
        Engine.Frame(0.02f);
        // Index 0 is "big" with reward 600, so 40 saved coins become 40 + 600 = 640, both in
        // PlayerPrefs and on the menu handler.
        Assert.Equal(640, PlayerPrefs.GetInt("P_PlayerCoins"));
        Assert.Equal(640, menus.playerCoins);
        Assert.True(menus.entranceMenu.activeSelf && !menus.getCoinsMenuDone.activeSelf);
    }

    [Fact]
    public void BackToLastRoomShowsTheGivenMenuAndRoom()
    {
        Build("key");
        GameObject garage = Make(false);
        shop.SetBackToMenu(garage);
        shop.SetBackToRoom("Customize");
        shop.BackToLastRoom();
        // "Customize" must select the customize room and the menu passed to SetBackToMenu, hiding
        // the entrance menu and the other two rooms.
        Assert.True(garage.activeSelf && menus.customizeRoom.activeSelf);
        Assert.False(menus.entranceMenu.activeSelf || menus.showroom.activeSelf || menus.upgradeRoom.activeSelf);
    }
}
