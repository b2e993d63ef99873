/*
 * Exercises the menu scene and the services that outlive scene changes: translated labels and
 * pop-in, saved HUD values, the sound toggle and quit key, the store's buy, use and save rules,
 * numbered screenshots, and ad calls. Each test seeds PlayerPrefs before Load, so the scene reads
 * those values when it starts. OpenStore waits a frame, activates the store panel and waits
 * another frame, so its item views exist before the test clicks them. Store state is checked three
 * ways: the Item views' buttons and labels, ScrollStore.StoreItems, and the "item-N-bought" and
 * "item-N-used" keys in PlayerPrefs.
 */
using System;
using System.IO;
using System.Linq;
using Facebook.Unity;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class MenuTests : SceneTest
{
    [Fact]
    public void MenuIsTranslatedPopsInAndPlaysTheGame()
    {
        Load("Menu");
        Assert.Equal("点击开始", Screen("Play"));
        Assert.Equal("商店", Screen("StoreButton"));
        // The Play button starts scaled down and reaches full size within 0.2 s.
        Assert.True(Named("Play").transform.localScale.x < 1);
        Run(0.2f);
        Assert.Equal(Vector3.one, Named("Play").transform.localScale);

        Find<MainMenu>().PlayGame();
        Run(Frame);
        Assert.Equal("Game", Host.Scene);
    }

    [Fact]
    public void HudShowsSavedValuesTogglesSoundAndQuits()
    {
        PlayerPrefs.SetInt("coins", 7);
        PlayerPrefs.SetInt("HighScore", 30);
        PlayerPrefs.SetInt("level", 4);
        Load("Menu");
        Assert.Equal(("7", "30", "4"), (Screen("Coins"), Screen("HighScore"), Screen("Level")));

        Find<UiManager>().ToggleSound();
        // ToggleSound pauses AudioListener and swaps the On icon for the Off icon.
        Assert.True(AudioListener.pause);
        Assert.False(Named("On").activeSelf);
        Assert.True(Named("Off").activeSelf);

        // The key is only acted on during a frame, so one frame runs before Host.Quit is checked.
        Host.Key(KeyCode.Escape);
        Run(Frame);
        Assert.True(Host.Quit);
    }

    static Item[] OpenStore()
    {
        Run(Frame);
        Named("Store").SetActive(true);
        Run(Frame);
        // Returns each entry's item view in StoreItems order, so index i lines up with the item-i
        // keys.
        return Find<ScrollStore>().StoreItems.Select(i => i.el).ToArray();
    }

    [Fact]
    public void StoreBuysUsesAndSaves()
    {
        PlayerPrefs.SetInt("coins", 300);
        // Host.Log collects the engine log, so the test can require that opening the store logs no
        // "EXCEPTION".
        var log = new StringWriter();
        Host.Log = log;
        Load("Menu");
        Assert.False(Named("Store").activeSelf);
        var items = OpenStore();
        Assert.Equal(300, Find<ScrollStore>().coins);
        Assert.DoesNotContain("EXCEPTION", log.ToString());

        // Item 0 costs 100: coins drop from 300 to 200 in memory and in PlayerPrefs, bought is
        // saved as "True" and the Use button appears.
        items[0].OnBuyClicked();
        Assert.Equal(200, EconomyManager.instance.coins);
        Assert.Equal(200, PlayerPrefs.GetInt("coins"));
        Assert.Equal("True", PlayerPrefs.GetString("item-0-bought"));
        Assert.True(items[0].useButton.activeSelf);

        items[0].OnUseClicked();
        Assert.True(items[0].inUseLabel.activeSelf);
        Assert.Same(Find<ScrollStore>().StoreItems[0].products[0], EconomyManager.instance.storeUsedItem);

        Find<ScrollStore>().OnCloseClicked();
        Assert.False(Named("Store").activeSelf);
        Assert.Equal("True", PlayerPrefs.GetString("item-0-used"));
    }

    [Fact]
    public void StoreRefusesTooFewCoinsAndGrantsTheVideoItem()
    {
        PlayerPrefs.SetInt("coins", 120);
        Load("Menu");
        var items = OpenStore();

        // With 120 coins item 1 is refused: coins stay, the Buy button stays and no bought key is
        // written.
        items[1].OnBuyClicked();
        Assert.Equal(120, EconomyManager.instance.coins);
        Assert.True(items[1].buyButton.activeSelf);
        Assert.Equal("", PlayerPrefs.GetString("item-1-bought"));

        // Item 2 is marked bought without any coins being spent.
        items[2].OnBuyClicked();
        Assert.Equal(120, EconomyManager.instance.coins);
        Assert.Equal("True", PlayerPrefs.GetString("item-2-bought"));
    }

    [Fact]
    public void StoreKeepsExactlyOneItemInUse()
    {
        // Item 0 is seeded as bought and in use and item 2 as bought, so storeUsedItem is already
        // item 0's product before the store opens.
        PlayerPrefs.SetString("item-0-bought", "True");
        PlayerPrefs.SetString("item-0-used", "True");
        PlayerPrefs.SetString("item-2-bought", "True");
        Load("Menu");
        var store = Named("Store").GetComponent<ScrollStore>();
        Assert.Same(store.StoreItems[0].products[0], EconomyManager.instance.storeUsedItem);
        var items = OpenStore();

        items[2].OnUseClicked();
        // Using item 2 clears the flag on every other entry, leaving exactly one true in both the
        // data and the in-use labels. Item 0 gets its Use button back.
        Assert.Equal(new[] { false, false, true }, store.StoreItems.Select(i => i.used));
        Assert.Equal(new[] { false, false, true }, items.Select(i => i.inUseLabel.activeSelf));
        Assert.True(items[0].useButton.activeSelf);
        Assert.Same(store.StoreItems[2].products[0], EconomyManager.instance.storeUsedItem);
    }

    [Fact]
    public void ScreenshotKeyWritesNumberedFiles()
    {
        // The screenshot is expected in the current directory, so the test switches to a temporary
        // one and restores the old one in finally.
        var dir = Directory.CreateTempSubdirectory().FullName;
        var before = Environment.CurrentDirectory;
        Environment.CurrentDirectory = dir;
        try
        {
            PlayerPrefs.SetInt("number", 3);
            Load("Menu");
            Host.Key(KeyCode.G);
            Run(Frame);
            // The file name carries 1080X1920 and the value of "number", and that counter goes
            // from 3 to 4.
            Assert.True(File.Exists(Path.Combine(dir, "Game_ScreenShot-1080X1920-3.png")));
            Assert.Equal(4, PlayerPrefs.GetInt("number"));
        }
        finally
        {
            Environment.CurrentDirectory = before;
            Directory.Delete(dir, true);
        }
    }

    [Fact]
    public void ServicesPersistOncePerGame()
    {
        PlayerPrefs.SetInt("HighScore", 12);
        PlayerPrefs.SetInt("coins", 9);
        Load("Menu");
        // The four singletons are captured so the reference comparison after a trip to the game
        // and back proves the same instances survived and no duplicates were made.
        var services = (EconomyManager.instance, BetweenLevelsScript.store, AdsManager.instance, FPSManager._instance);
        // Expects a 60 fps target with vSync off, and the high score and coins loaded from
        // PlayerPrefs.
        Assert.Equal((60, 0, 12, 9), (Application.targetFrameRate, QualitySettings.vSyncCount, BetweenLevelsScript.store.HighScore, EconomyManager.instance.coins));
        Assert.InRange(BetweenLevelsScript.store.waitBetweenAdsCount, 2, 3);
        Assert.True(FB.IsInitialized && FB.Activated);
        EconomyManager.instance.AddCoins(5);

        Find<MainMenu>().PlayGame();
        Run(Frame);
        Find<GameManager>().Home();
        Run(0.1f);

        Assert.Equal("Menu", Host.Scene);
        Assert.Equal(services, (EconomyManager.instance, BetweenLevelsScript.store, AdsManager.instance, FPSManager._instance));
        Assert.Single(Object.FindObjectsOfType<EconomyManager>());
        Assert.Single(Object.FindObjectsOfType<BetweenLevelsScript>());
        Assert.Single(Object.FindObjectsOfType<AdsManager>());
        Assert.Single(Object.FindObjectsOfType<FPSManager>());
        // The 9 seeded coins plus the 5 added make 14, carried across both scene loads.
        Assert.Equal(14, EconomyManager.instance.coins);

        var results = new System.Collections.Generic.List<bool>();
        IronSource.Agent.SetRewardedVideoAvailable(true);
        AdsManager.instance.ShowRewarded(results.Add);
        Assert.Equal(new[] { true }, results);
    }

    [Fact]
    public void AdsShowLoadedInterstitialsAndReportRewards()
    {
        Load("Menu");
        var ads = AdsManager.instance;
        Assert.Equal("YOUR_IRONSOURCE_APP_KEY", IronSource.Agent.appKey);
        Assert.True(IronSource.Agent.bannerLoaded);

        // The calls return true, false, true: a show uses the loaded ad and the next call finds
        // none ready. With failNextLoad set, two calls return false before the next true.
        Assert.True(ads.ShowInterstitial());
        Assert.False(ads.ShowInterstitial());
        Assert.True(ads.ShowInterstitial());
        IronSource.Agent.failNextLoad = true;
        Assert.False(ads.ShowInterstitial());
        Assert.False(ads.ShowInterstitial());
        Assert.True(ads.ShowInterstitial());

        var results = new System.Collections.Generic.List<bool>();
        ads.ShowRewarded(results.Add);
        IronSource.Agent.SetRewardedVideoAvailable(true);
        ads.ShowRewarded(results.Add);
        IronSource.Agent.SetRewardedVideoAvailable(true);
        IronSource.Agent.failNextVideo = true;
        ads.ShowRewarded(results.Add);
        // The three requests give true, true, false, yet only two reach showRewardedVideo, and the
        // last one runs with failNextVideo set.
        Assert.Equal(new[] { true, true, false }, results);
        Assert.Equal(2, IronSource.Agent.calls.Count(c => c == "showRewardedVideo"));
    }
}
