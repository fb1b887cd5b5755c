/*
 * Scene tests for the menus around play: splash and loading screens, level buttons locked by saved
 * progress, the unlock code, erasing progress, menu functions that set the mode and load levels,
 * platform links and interstitial ads. Scenes are often registered with Engine.AddScene partway
 * through a test. Until then a requested load leaves the current scene in place, so the test can
 * check the screen that waits.
 */
using System.Linq;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : SceneTest
{
    static bool Interactable(LevelButton b) => b.GetComponent<Button>().interactable;
    /// <summary>
    /// Single throws unless exactly one button opens level2.
    /// </summary>
    static LevelButton Level2 => Object.FindObjectsOfType<LevelButton>().Single(b => b.OpenLevel == "level2");

    [Theory]
    [InlineData("menu", 0)]
    [InlineData("", 1)]
    public void SplashToMenu(string name, int number)
    {
        changeScene splash = null;
        Open(() =>
        {
            splash = Levels.Add<changeScene>("splash");
            (splash.NombreScena, splash.NumeroScena, splash.barraLoading) = (name, number, new GameObject("bar"));
        }, "intro");
        // By frame 95 the loading bar is full.
        Play(95);
        Assert.Equal(1, splash.barraLoading.transform.localScale.x);
        // Ten frames later no menu scene is registered yet, so the level is still intro and the
        // bar is expected back at 0.
        Play(10);
        Assert.Equal("intro", Application.loadedLevelName);
        Assert.Equal(0, splash.barraLoading.transform.localScale.x);
        // Once the scene is registered, the next frame reaches the menu. The second row gets there
        // by number 1 with an empty name.
        Engine.AddScene("menu", () => { });
        Play(1);
        Assert.Equal("menu", Application.loadedLevelName);
    }

    [Fact]
    public void LevelSelect()
    {
        PlayerPrefs.SetInt("level1", 3);
        PlayerPrefs.SetInt("level2", 4);
        Engine.AddScene("loading", () => { });
        LevelButton[] buttons = null;
        Open(() =>
        {
            Levels.Add<ComienzoDeNiveles>("levels").numeroLevel1 = 3;
            buttons = new[] { Levels.LevelButton(1, ""), Levels.LevelButton(2, "level1"), Levels.LevelButton(3, "level2"), Levels.LevelButton(4, "level3") };
        }, "menu");
        Play(1);
        // With level1 saved at 3 and level2 at 4, the first two buttons open and the last two stay
        // locked.
        Assert.Equal(new[] { true, true, false, false }, buttons.Select(Interactable));
        // openLevel switches to the loading scene within the call, which is why that scene is
        // registered before Open.
        buttons[1].openLevel();
        Assert.Equal("level2", GameManager.level);
        Assert.Equal(4, GameManager.levelnum);
        Assert.Equal("loading", Application.loadedLevelName);
    }

    [Fact]
    public void UnlockCode()
    {
        Open(Levels.Menu, "menu");
        Play(1);
        var code = Object.FindObjectsOfType<unlockall>().Single();
        code.unlock("open");
        Play(1);
        // A wrong code leaves everything locked and the field still usable.
        Assert.False(unlockall.unlocked);
        Assert.True(code.GetComponent<InputField>().interactable && code.gameObject.activeSelf);
        Assert.False(Interactable(Level2));
        code.unlock("openall");
        // The right code disables and hides the field at once, but the level buttons open only on
        // the next frame.
        Assert.False(code.GetComponent<InputField>().interactable || code.gameObject.activeSelf);
        Play(1);
        Assert.True(Interactable(Level2));
        // Reloading the menu must keep the unlock.
        Application.LoadLevel("menu");
        Play(1);
        Assert.True(Interactable(Level2));
    }

    [Fact]
    public void EraseProgress()
    {
        PlayerPrefs.SetInt("level1", 1);
        Open(Levels.Menu, "menu");
        Play(1);
        Assert.True(Interactable(Level2));
        Object.FindObjectsOfType<EraseData>().Single().erasedata();
        Play(1);
        Assert.False(Interactable(Level2));
        // erasedata removes the saved key, so GetInt falls back to the default passed in, 1000.
        Assert.Equal(1000, PlayerPrefs.GetInt("level1", 1000));
    }

    [Fact]
    public void MenuFunctions()
    {
        Image frame = null;
        Open(() =>
        {
            Levels.Add<funcionesUI>("ui");
            frame = Levels.Add<Image>("frame");
            frame.color = new Color(1, 1, 1, 0);
            Levels.Add<Image>("loadingbar", default, frame.transform);
        }, "menu");
        Engine.AddScene("loading", () => { });
        var ui = Object.FindObjectsOfType<funcionesUI>().Single();
        ui.Career();
        Assert.Equal(GameManager.gameMode.career, GameManager.Mode);
        ui.TimeTrial();
        Assert.Equal(GameManager.gameMode.timetrial, GameManager.Mode);
        ui.singleRace();
        Assert.Equal(GameManager.gameMode.singlerace, GameManager.Mode);
        // LevelLoadNumber shows the frame and a loading bar at 0. It stays in the menu until the
        // level scene is registered, and the next frame then loads it.
        ui.LevelLoadNumber(2);
        Play(2);
        Assert.Equal("menu", Application.loadedLevelName);
        Assert.Equal(1, frame.color.a);
        Assert.Equal(0, GameObject.Find("loadingbar").transform.localScale.x);
        Engine.AddScene("level", () => { });
        Play(1);
        Assert.Equal("level", Application.loadedLevelName);
        Application.LoadLevel("menu");
        // LevelLoadNumberLoading and LevelLoadName switch scene within the call, so no frame is
        // played before the checks.
        Object.FindObjectsOfType<funcionesUI>().Single().LevelLoadNumberLoading(2);
        Assert.Equal(2, GameManager.levelnum);
        Assert.Equal("loading", Application.loadedLevelName);
        Application.LoadLevel("menu");
        Object.FindObjectsOfType<funcionesUI>().Single().LevelLoadName("level");
        Assert.Equal("level", Application.loadedLevelName);
    }

    [Theory]
    [InlineData(RuntimePlatform.Android, "market://search?q=pub:racing")]
    [InlineData(RuntimePlatform.IPhonePlayer, "itms-apps://apps/racing")]
    [InlineData(RuntimePlatform.LinuxPlayer, "https://games.example.com/racing")]
    public void MoreGamesFollowsPlatform(RuntimePlatform platform, string url)
    {
        Application.platform = platform;
        Open(Levels.Menu, "menu");
        Play(1);
        var output = Output();
        Object.FindObjectsOfType<funcionesUI>().Single().moreGames("");
        new GameObject().AddComponent<GameManager>().moregames();
        // The menu and the game manager are each expected to log the same OpenURL line for the
        // platform, so exactly two matching lines appear.
        Assert.Equal(2, output.ToString().Split('\n').Count(l => l.Trim() == "OpenURL " + url));
    }

    [Fact]
    public void LoadingScreen()
    {
        GameObject bar = null;
        Engine.AddScene("loading", () => (bar = new GameObject("bar")).AddComponent<loading>().barraloading = bar);
        Engine.AddScene("level1", () => { });
        Admob.interstitial = new InterstitialAd("unit");
        GameManager.levelnum = 5;
        Application.LoadLevel("loading");
        // The bar is full through 399 frames and reads 0 two frames later.
        Play(399);
        Assert.Equal(1, bar.transform.localScale.x);
        Play(2);
        Assert.Equal(0, bar.transform.localScale.x);
        // With levelnum set to 1, the next frame loads level1.
        GameManager.levelnum = 1;
        Play(1);
        Assert.Equal("level1", Application.loadedLevelName);
        Admob.interstitial.LoadAd(new AdRequest.Builder().Build());
        Application.LoadLevel("loading");
        // Once the interstitial has loaded an ad, a single frame in the loading screen is enough
        // to reach level1.
        Play(1);
        Assert.Equal("level1", Application.loadedLevelName);
    }

    [Fact]
    public void InterstitialAds()
    {
        Open(Levels.Menu, "menu");
        Play(1);
        InterstitialAd first = Admob.interstitial;
        Assert.True(first.IsLoaded());
        var output = Output();
        // A race shows the preloaded ad. That ad is then spent and replaced by a new instance that
        // is already loaded.
        Race();
        Assert.Contains("Interstitial ad shown: test-interstitial-unit", output.ToString());
        Assert.False(first.IsLoaded());
        Assert.NotSame(first, Admob.interstitial);
        Assert.True(Admob.interstitial.IsLoaded());
    }
}
