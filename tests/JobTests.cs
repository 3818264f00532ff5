/*
 * Checks the menu and level behaviour end to end by feeding command lines to Program.Do and then
 * reading objects, prefs, static flags and printed lines. The constructor gives every test a fresh
 * run: output goes into a buffer, three static flags are cleared and Program.Start reboots into
 * the menu. Level picks an enemy count and then a level from the menu, so level tests start in
 * scene 1. Count matches whole printed lines, and that is how ad, minimap and scene messages are
 * checked.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The scripts share static state, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One short test a job of JOBS.md, then the rules that they rest on: the example's scenes and
/// commands, driven frame by frame on the engine stand-in.
/// </summary>
public class JobTests
{
    readonly StringWriter output = new StringWriter();

    public JobTests()
    {
        Console.SetOut(output);
        // Boot resets prefs, time scale, sound and the scene but no script's static fields, so
        // these three are cleared by hand.
        UIManager.isNext = UIManager.isStaring = UIManager.isAccelrate = false;
        Program.Start();
    }

    static void Do(params string[] lines)
    {
        foreach (var line in lines)
        {
            Program.Do(line);
        }
    }

    static void Level(int level, int enemies) => Do("total_enemy " + enemies, "fnc_lvlSlection " + level);
    /// <summary>
    /// Unlike GameObject.Find, this also finds inactive objects, so null means the object has left
    /// the scene list.
    /// </summary>
    static GameObject Obj(string name) => Engine.scene.Find(g => g.name == name);
    static bool Shown(string name) => Obj(name)?.activeSelf == true;
    static string Text(string name) => Obj(name).GetComponent<Text>().text;
    /// <summary>
    /// Counts among all lines printed since the constructor, including those from booting the menu.
    /// </summary>
    int Count(string line) => output.ToString().Split('\n').Count(l => l == line);

    [Fact]
    public void OpenMenu()
    {
        PlayerPrefs.SetInt("lvl", 2);
        PlayerPrefs.SetInt("MyCar", 3);
        PlayerPrefs.SetInt("sound", 1);
        PlayerPrefs.SetInt("coins", 900);
        UIManager.isNext = true;
        // The prefs are set before the reload so the menu's Start reads them; wait 0.1 is one
        // frame, and at its end the load happens and Program.Do runs the new scene's Start.
        Application.LoadLevel(0);
        Do("wait 0.1");
        Assert.True(Obj("lvlbtn[2]").GetComponent<Button>().interactable);
        Assert.False(Obj("lvlbtn[3]").GetComponent<Button>().interactable);
        Assert.Equal(3, MainMenu.count);
        Assert.True(AudioListener.pause && Shown("Soff") && !Shown("Son"));
        Assert.True(Shown("pnl_lvlPanal") && !Shown("pnl_mainPnal"));
        // Two banner lines, because the menu was loaded at boot and again here.
        Assert.Equal(2, Count("ad: banner shown"));
        Assert.Equal("900", Text("TotalCoins"));
    }

    [Fact]
    public void Play()
    {
        Do("fnc_Play");
        Assert.True(Shown("pnl_lvlPanal") && !Shown("pnl_mainPnal"));
        Do("back");
        Assert.True(Shown("pnl_CriminalPanal") && !Shown("pnl_lvlPanal"));
    }

    [Fact]
    public void ChooseLevel()
    {
        // The level loads at the end of the button's own frame, so loadedLevel is already 1
        // without a wait.
        Level(3, 2);
        Assert.Equal(1, Application.loadedLevel);
        Assert.Equal(3, MainMenu.current_lvl);
        Assert.Equal(2, MainMenu.totalEnemy);
        Assert.Equal(1, Count("ad: banner hidden"));
    }

    [Fact]
    public void Showroom()
    {
        Do("Showroom");
        Assert.True(Shown("Car1(Clone)") && Shown("ShowRoom") && Shown("pnl_CarShowPnal") && !Shown("prevBtn"));
        Assert.Equal(1, Count("ad: interstitial shown"));
        Do("NextCar");
        Assert.Null(Obj("Car1(Clone)"));
        Assert.True(Shown("Car2(Clone)") && Shown("carLock2") && Shown("BuyBtn") && !Shown("SelectBtn") && Shown("prevBtn"));
        Do("NextCar", "NextCar");
        Assert.True(Shown("Car4(Clone)") && Shown("carLock4") && !Shown("carLock2") && !Shown("nextBtn"));
        Do("PrevCar");
        Assert.True(Shown("Car3(Clone)") && Shown("carLock3") && Shown("nextBtn"));
        Do("Carback1");
        Assert.True(Shown("pnl_mainPnal") && !Shown("ShowRoom") && Obj("Car3(Clone)") == null);
        // Re-entering the showroom shows the car it was left on, not Car1.
        Do("Showroom");
        Assert.True(Shown("Car3(Clone)") && Shown("carLock3") && Shown("prevBtn") && Obj("Car1(Clone)") == null);
    }

    [Fact]
    public void BuyCar()
    {
        PlayerPrefs.SetInt("coins", 4000);
        // 4000 less car2's price leaves 500, so car2 costs 3500; car3 then cannot be paid for with
        // 500.
        Do("Showroom", "NextCar", "CarBuy");
        Assert.Equal(500, PlayerPrefs.GetInt("coins"));
        Assert.Equal(1, PlayerPrefs.GetInt("car2"));
        Assert.True(Shown("SelectBtn") && !Shown("BuyBtn") && !Shown("carLock2"));
        Do("NextCar", "CarBuy");
        Assert.True(Shown("noCoins"));
        Assert.Equal(500, PlayerPrefs.GetInt("coins"));
        Do("OK");
        Assert.False(Shown("noCoins"));
    }

    [Fact]
    public void EachCarCostsItsPriceAndCar1CannotBeBought()
    {
        // 16500 coins: Car1 is refused, car3 leaves 11000 (costs 5500), car4 leaves 3500 (costs
        // 7500) and car2 leaves 0 (costs 3500).
        PlayerPrefs.SetInt("coins", 3500 + 5500 + 7500);
        Do("Showroom", "CarBuy");
        Assert.True(Shown("noCoins"));
        Do("NextCar", "NextCar", "CarBuy");
        Assert.Equal(3500 + 7500, PlayerPrefs.GetInt("coins"));
        Do("NextCar", "CarBuy");
        Assert.Equal(3500, PlayerPrefs.GetInt("coins"));
        Do("PrevCar", "PrevCar", "CarBuy");
        Assert.Equal(0, PlayerPrefs.GetInt("coins"));
        Assert.True(new[] { "car2", "car3", "car4" }.All(car => PlayerPrefs.GetInt(car) == 1));
    }

    [Fact]
    public void SelectCar()
    {
        PlayerPrefs.SetInt("car2", 1);
        Do("Showroom", "NextCar", "CarSelect");
        Assert.Equal(1, PlayerPrefs.GetInt("MyCar"));
        // Selecting moves to the criminal panel and removes the displayed car; going back brings
        // back the showroom and that same car, with no Car1.
        Assert.True(Shown("pnl_CriminalPanal") && !Shown("pnl_CarShowPnal") && Obj("Car2(Clone)") == null);
        Do("criminalPnl_Back");
        Assert.True(Shown("pnl_CarShowPnal") && Shown("ShowRoom") && Shown("Car2(Clone)") && !Shown("pnl_CriminalPanal"));
        Assert.Null(Obj("Car1(Clone)"));
    }

    [Fact]
    public void ChooseCriminal()
    {
        Do("ShowCriminalPanel");
        Assert.True(Shown("criminal1") && !Shown("crPrev"));
        Do("criminalNxtBtn");
        Assert.True(Shown("criminal2") && !Shown("criminal1") && Shown("crPrev") && Shown("crNext"));
        Do("criminalNxtBtn");
        Assert.True(Shown("criminal3") && !Shown("criminal2") && !Shown("crNext"));
        Do("criminalPreBtn");
        Assert.True(Shown("criminal2") && !Shown("criminal3") && Shown("crNext"));
        Do("crSelect");
        Assert.True(Shown("pnl_lvlPanal") && !Shown("pnl_CriminalPanal"));
        Assert.Equal(1, Count("ad: interstitial shown"));
    }

    [Fact]
    public void Sound()
    {
        Do("switchSound");
        Assert.True(PlayerPrefs.GetInt("sound") == 1 && AudioListener.pause && Shown("Soff") && !Shown("Son"));
        Do("switchSound");
        Assert.True(PlayerPrefs.GetInt("sound") == 0 && !AudioListener.pause && Shown("Son") && !Shown("Soff"));
    }

    [Fact]
    public void Reward()
    {
        // With no coins the purchase opens noCoins; reward is expected to add 300 and close it,
        // and OkayCoins to open it again.
        Do("Showroom", "NextCar", "CarBuy", "reward");
        Assert.Equal(300, PlayerPrefs.GetInt("coins"));
        Assert.Equal("300", Text("TotalCoins"));
        Assert.False(Shown("noCoins"));
        Do("OkayCoins");
        Assert.True(Shown("noCoins"));
        Do("watchVideo");
        Assert.Equal(1, Count("WatchVideo Function"));
    }

    [Fact]
    public void Quit()
    {
        Do("onQuit");
        Assert.True(Shown("pnl_Quit") && !Shown("pnl_mainPnal"));
        Assert.Equal(1, Count("ad: Unity/AdMob ad shown"));
        Do("No");
        Assert.True(Shown("pnl_mainPnal") && !Shown("pnl_Quit"));
        Do("Quit");
        Assert.True(Engine.quit);
        // The flag is reset so the next assertion shows that NewQuit sets it on its own; while it
        // is set, Program.Do runs no frames.
        Engine.quit = false;
        Do("NewQuit");
        Assert.True(Engine.quit);
    }

    [Fact]
    public void Links()
    {
        Do("Rate", "More", "PrivacyPolicy", "more", "rateUs", "gif1", "gif2");
        // Seven commands, seven different https addresses opened.
        Assert.Equal(7, output.ToString().Split('\n').Where(l => l.StartsWith("open https://")).Distinct().Count());
    }

    [Fact]
    public void Share()
    {
        Do("shareText");
        Assert.Equal(1, Count("startActivity: setAction android.intent.action.SEND, setType text/plain, "
            + "putExtra android.intent.extra.SUBJECT = Chase Town Thief, "
            + "putExtra android.intent.extra.TEXT = https://play.google.com/store/search?id=com.chase.town.thief"));
    }

    [Fact]
    public void StartLevel()
    {
        PlayerPrefs.SetInt("sound", 1);
        // Both flags are set beforehand so the asserts below show that starting a level clears
        // them.
        collisionManager.isFailed = UIManager.isMap = true;
        Level(5, 2);
        Assert.True(Shown("HUD") && Shown("RCCCanvas") && Shown("mainCam"));
        Assert.False(collisionManager.isFailed || UIManager.isMap);
        Assert.True(AudioListener.pause);
        Assert.Equal("3:20", Text("txt_time"));
    }

    [Fact]
    public void CountdownFailsTheLevelOnce()
    {
        Level(10, 1);
        // 149 seconds is 1192 frames of 0.125 s; the display then reads 0:01 and the level has not
        // failed, while the next second fails it and freezes time.
        Do("wait 149");
        Assert.Equal("0:01", Text("txt_time"));
        Assert.False(collisionManager.isFailed);
        Do("wait 1");
        Assert.True(collisionManager.isFailed && Shown("lvlOverPanal"));
        Assert.Equal(0, Time.timeScale);
        // A further second adds no second interstitial, so the failure is handled once.
        Do("wait 1");
        Assert.Equal(1, Count("ad: interstitial shown"));
    }

    [Fact]
    public void CountdownWithTheBigMapShrinksItAndFreezesLater()
    {
        Level(10, 1);
        // ToggleSize enlarges the minimap and map records it; when time runs out with the map big,
        // the map shrinks and the freeze comes within the next two seconds rather than at once.
        Do("ToggleSize", "map", "wait 150");
        Assert.True(collisionManager.isFailed && Shown("lvlOverPanal") && !UIManager.isMap);
        Assert.Equal(1, Count("minimap: small"));
        Assert.Equal(1, Time.timeScale);
        Do("wait 2");
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void CatchEnemy()
    {
        Level(1, 2);
        // With only EnemyCars[0] active, it is the car found by tag; the catch raises the player
        // camera's depth, starts the camera lerp and shows the next enemy car at once.
        Do("trigger enemyCar");
        Assert.Equal(2, Obj("playerCam").GetComponent<Camera>().depth);
        Assert.True(lerp_cam.isLerp && collisionManager.isEnemy && Shown("EnemyCars[1]"));
        Assert.Equal(1, Count("minimap: icon of EnemyCars[0] removed"));
        // After a second the caught car is hidden and the next-enemy panel is up, with time frozen
        // until OK.
        Do("wait 1");
        Assert.True(Shown("nextEnemyPanal") && !Shown("EnemyCars[0]"));
        Assert.Equal(0, Time.timeScale);
        Do("OK");
        Assert.Equal(1, Time.timeScale);
        Assert.False(Shown("nextEnemyPanal") || collisionManager.isEnemy);
    }

    [Fact]
    public void EnemiesComeInTheirOrderAndOneCarCountsOnce()
    {
        Level(0, 3);
        // The second trigger hits the same car, which is still active, and must not count again.
        Do("trigger enemyCar", "trigger enemyCar");
        Assert.Equal(1, collisionManager.arrestedEnemy);
        Do("wait 1", "OK", "trigger enemyCar");
        Assert.True(Shown("EnemyCars[2]"));
        Do("wait 1", "OK", "trigger enemyCar", "wait 1");
        Assert.True(collisionManager.isComplete);
    }

    [Fact]
    public void CompleteLevel()
    {
        Level(0, 1);
        // A single enemy, so its catch and one second complete the level, raising the saved level
        // from 0 to 1 and the coins from 0 to 700.
        Do("trigger enemyCar", "wait 1");
        Assert.Equal(1, PlayerPrefs.GetInt("lvl"));
        Assert.Equal(700, PlayerPrefs.GetInt("coins"));
        Assert.Equal("700", Text("totalcoinsText"));
        Assert.True(collisionManager.isComplete && Shown("dramaScene") && Shown("completePanal") && !Shown("HUD"));
        Assert.Equal(1, Count("ad: interstitial shown"));
    }

    [Theory]
    [InlineData(10, 11)]
    [InlineData(11, 0)]
    public void CompletionRaisesTheLevelAndWrapsAfter11(int level, int next)
    {
        // The saved level rises from its stored value whatever level was played, and wraps from 11
        // back to 0.
        PlayerPrefs.SetInt("lvl", level);
        Level(0, 1);
        Do("trigger enemyCar", "wait 1");
        Assert.Equal(next, PlayerPrefs.GetInt("lvl"));
    }

    [Fact]
    public void TrafficDamage()
    {
        Level(10, 1);
        // The first traffic contact leaves the health slider at 50, and the second, a second
        // later, fails the level.
        Do("trigger traffic");
        Assert.Equal(50, Obj("PlayerHealth").GetComponent<Slider>().value);
        Do("trigger traffic", "wait 1");
        Assert.True(collisionManager.isFailed && Shown("lvlOverPanal") && !Shown("HUD"));
        Assert.Equal(0, Time.timeScale);
        // A collision removes that traffic car from the scene list.
        Do("collide traffic");
        Assert.Null(Obj("traffic"));
    }

    [Fact]
    public void Pause()
    {
        Level(0, 2);
        Do("pause");
        Assert.True(Shown("pausePanal") && !Shown("btn_map"));
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(1, Count("ad: Unity/AdMob ad shown"));
        Do("fnc_Resume");
        Assert.True(!Shown("pausePanal") && Shown("btn_map"));
        Assert.Equal(1, Time.timeScale);
    }

    [Theory]
    [InlineData(0, 1, "enemyCar")]
    [InlineData(0, 2, "enemyCar")]
    [InlineData(10, 1, "traffic")]
    public void PauseIsRefusedOnceCompleteOrFailedOrWhileAnEnemyIsCaught(int level, int enemies, string contact)
    {
        Level(level, enemies);
        // Two contacts and then a second: with one enemy the level is complete, with two the
        // next-enemy panel is up, and with traffic the level has failed; pause must do nothing in
        // each case.
        Do("trigger " + contact, "trigger " + contact, "wait 1", "pause");
        Assert.False(Shown("pausePanal"));
    }

    [Fact]
    public void PauseWithTheBigMapShrinksItAndFreezesLater()
    {
        Level(0, 1);
        Do("ToggleSize", "map", "pause");
        Assert.True(Shown("pausePanal") && !UIManager.isMap);
        Assert.Equal(1, Count("minimap: small"));
        Assert.Equal(1, Time.timeScale);
        Do("wait 1");
        Assert.Equal(0, Time.timeScale);
        // Resuming before the delayed freeze must keep time running: two seconds later the time
        // scale is still 1.
        Do("fnc_Resume", "ToggleSize", "map", "pause", "fnc_Resume", "wait 2");
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void Leave()
    {
        Level(0, 1);
        Do("pause", "fnc_Restart");
        // One scene 1 line comes from Level and one from the restart.
        Assert.Equal(2, Count("scene 1"));
        Assert.Equal(1, Time.timeScale);
        Do("pause", "fnc_MianMenu");
        Assert.True(Application.loadedLevel == 0 && Shown("pnl_mainPnal"));
        Assert.Equal(1, Time.timeScale);
        Level(0, 1);
        Do("pause", "fnc_next");
        Assert.True(Shown("pnl_lvlPanal") && !Shown("pnl_mainPnal"));
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void ControlModes()
    {
        Level(0, 1);
        // controlSwitch cycles three states: isStaring alone, then isStaring with isAccelrate,
        // then neither.
        Do("controlSwitch");
        Assert.True(UIManager.isStaring && !UIManager.isAccelrate);
        Do("controlSwitch");
        Assert.True(UIManager.isStaring && UIManager.isAccelrate);
        Do("controlSwitch");
        Assert.False(UIManager.isStaring || UIManager.isAccelrate);
    }

    [Fact]
    public void Minimap()
    {
        Level(0, 1);
        Do("ToggleSize", "map");
        Assert.True(UIManager.isMap);
        Assert.Equal(1, Count("minimap: big"));
        Do("ToggleSize", "map");
        Assert.False(UIManager.isMap);
        Assert.Equal(1, Count("minimap: small"));
    }
}
