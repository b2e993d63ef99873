/*
 * Drives the road-building game scene through its main flows: starting a level, holding to stretch
 * a road to the next pillar, scoring by where the car lands, missing, reviving, finishing a level
 * and restarting. Start writes the level to PlayerPrefs before loading, so the scene reads it, and
 * then runs 66 frames before the test inspects anything. Cross turns a wanted road length into a
 * hold time through the manager's roadSpeed. Gm reads the static GameManager._gameManager each
 * time it is used, unlike a local gm captured before a reload.
 */
using System.Linq;
using MoreMountains.NiceVibrations;
using UnityEngine;
using Xunit;

public class GameTests : SceneTest
{
    static GameManager Gm => GameManager._gameManager;

    static GameManager Start(int level)
    {
        PlayerPrefs.SetInt("level", level);
        Load("Game");
        Run(1.1f);
        return Gm;
    }

    /// <summary>Stretches a road that ends offset past the target pillar's centre and waits for the car.</summary>
    static void Cross(float offset, float wait = 2.5f)
    {
        var from = Gm.currentPillar.GetComponent<PillarScript>().SpawnPos.position;
        var to = Gm.targetPillar.transform.position;
        // y is dropped so the height difference between the spawn point and the pillar does not
        // count towards the road length.
        float gap = Vector3.Distance(new Vector3(from.x, 0, from.z), new Vector3(to.x, 0, to.z));
        // Hold time is length divided by roadSpeed. At 1/30 a frame, which is 2 a second, a gap of
        // 4 with offset 0 holds for 2 s, or 120 frames.
        Hold((gap + offset) / Gm.roadSpeed);
        Run(wait);
    }

    [Fact]
    public void LevelStartsWithItsPillarsHudAndTutorial()
    {
        var gm = Start(1);
        Assert.Equal(5, gm.totalPillars);
        Assert.Equal(("1", "5", "最高分"), (Screen("Level"), Screen("PillarsLeft"), Screen("HighScoreLabel")));
        Assert.Equal("游戏结束", gm.Gameoverui.GetComponentInChildren<UnityEngine.UI.Text>(true).text);
        Assert.True(gm.tutorial.activeSelf);
        var gap = gm.targetPillar.transform.position.x;
        Assert.InRange(gap, 2.5f, 7f);
        // The first gap must be a multiple of 0.5: doubling it, rounding and halving must return
        // it to three places.
        Assert.Equal(gap, System.Math.Round(gap * 2) / 2, 3);
        // AndroidJavaObject.calls lists the calls made through the Android bridge, so ad
        // preloading and the banner are checked by name.
        Assert.Contains("GameADprestrain(1)", AndroidJavaObject.calls);
        Assert.Contains("ShowBanner()", AndroidJavaObject.calls);
    }

    [Fact]
    public void CrossingAGapScoresAndMovesOn()
    {
        var gm = Start(2);
        var target = gm.targetPillar;
        Cross(0);
        Assert.Equal("8", Screen("Score"));
        Assert.Equal(8, PlayerPrefs.GetInt("HighScore"));
        Assert.Equal(4, gm.totalPillars);
        // The car now stands on the old target, because currentPillar is a child of it, and a new
        // target has been picked.
        Assert.Same(target, gm.currentPillar.transform.parent.gameObject);
        Assert.NotSame(target, gm.targetPillar);
        var car = gm.player.transform.position;
        Assert.Equal((target.transform.position.x, target.transform.position.z), (car.x, car.z));
        Assert.False(gm.tutorial.activeSelf);
    }

    // The road grows 1/30 a frame, so these land 5/30, 8/30 and 10/30 from the centre, each just under its tier's bound.
    [Theory]
    [InlineData(0.1667f, 3)]
    [InlineData(0.2667f, 2)]
    [InlineData(-0.3333f, 1)]
    public void LandingScoresByDistanceToTheCentre(float offset, int times)
    {
        var gm = Start(3);
        Cross(offset);
        // Each multiplier step is worth 3, so landing 5/30 off earns 9, 8/30 off earns 6 and 10/30
        // off earns 3.
        Assert.Equal(3 * times, BetweenLevelsScript.store.GameScore);
        Assert.Equal(4, gm.totalPillars);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void PressFreezesMovingAndGrowingPillars(bool moves)
    {
        var gm = Start(16);
        var moving = gm.targetPillar.GetComponent<MovingPillar>();
        var growing = gm.targetPillar.GetComponent<IncreasingPillar>();
        // SetTarget runs while movement is off. Then exactly one of moving or growing is switched
        // on, so each case tests one behaviour on its own.
        moving.isMoving = false;
        moving.SetTarget();
        moving.isMoving = moves;
        growing.isIncresing = !moves;
        Run(1.3f);
        var pillar = gm.targetPillar.transform;
        var (position, scale) = (pillar.position, pillar.localScale.x);
        // The pillar must already have moved or resized before the press, otherwise the freeze
        // check below would pass without testing anything.
        Assert.NotEqual((gm.nextPillarPosition, 1f), (position, scale));
        Assert.InRange(scale, 0.65f, 1.2f);

        Host.Press();
        Run(0.5f);
        Assert.False(moving.isMoving || growing.isIncresing);
        Assert.Equal((position, scale), (pillar.position, pillar.localScale.x));
    }

    [Fact]
    public void MissDropsTheCarAndEndsTheRun()
    {
        var gm = Start(1);
        // Stopping 1.5 short of the centre leaves the road short of the pillar, so the car ends
        // below y 0 and the game-over panel offers retry.
        Cross(-1.5f);
        Assert.True(gm.player.transform.position.y < 0);
        Assert.True(gm.Gameoverui.activeSelf);
        Assert.False(gm.HudUI.activeSelf);
        Assert.True(gm.Gameoverui.transform.Find("retry").gameObject.activeSelf);
        Assert.Equal(HapticTypes.Warning, MMVibrationManager.lastHaptic);
    }

    // 10 past the centre holds past the road's full length, which releases it on its own.
    [Theory]
    [InlineData(1.2f)]
    [InlineData(10f)]
    public void ReviveReturnsTheCarAndRetryIsOfferedOnce(float overshoot)
    {
        var gm = Start(1);
        Cross(0);
        Cross(overshoot);
        Assert.True(gm.Gameoverui.activeSelf);

        // RetryGame requests a rewarded video. After it the car is expected back at about y
        // 2.5146, and the pillar count stays at 4 from the earlier crossing.
        gm.RetryGame();
        Assert.Contains("showVideo(test01)", AndroidJavaObject.calls);
        Run(1.5f);
        Assert.False(gm.Gameoverui.activeSelf);
        Assert.Equal(4, gm.totalPillars);
        Assert.Equal(2.5146f, gm.player.transform.position.y, 3);

        Cross(-1.5f);
        Assert.True(gm.Gameoverui.activeSelf);
        // A second miss after one revive shows game over without the retry button.
        Assert.False(gm.Gameoverui.transform.Find("retry").gameObject.activeSelf);
    }

    [Fact]
    public void FailedVideoRestartsTheLevel()
    {
        var gm = Start(1);
        Cross(-1.5f);
        // SendMessage calls the manager's watchVideoFailed by name. The next frame holds a
        // different GameManager, which shows the level was reloaded.
        Named("GameManager").SendMessage("watchVideoFailed");
        Run(Frame);
        Assert.NotSame(gm, Find<GameManager>());
        Assert.Contains("HideBanner()", AndroidJavaObject.calls);
    }

    [Fact]
    public void LastPillarCompletesTheLevelAndPays()
    {
        var gm = Start(1);
        // The last crossing waits 0 s, so RunUntil can stop as soon as the level-complete panel
        // appears instead of running a fixed 2.5 s past it.
        for (int i = 0; i < 5; i++) Cross(0, i < 4 ? 2.5f : 0);
        RunUntil(() => gm.LevelCompleteui.activeSelf);
        Assert.Equal(0, gm.totalPillars);
        Assert.Equal("EndPillar", gm.currentPillar.transform.parent.tag);
        Assert.Equal(2, PlayerPrefs.GetInt("level"));
        Assert.True(gm.LevelCompleteui.activeSelf);
        Assert.Contains("GiveMoney", gm.character.Anim.triggers);
        Assert.Contains("showInters()", AndroidJavaObject.calls);
        Run(1.5f);
        // The reward is still being counted at this point, with 1 to 4 coins in and the label not
        // yet at "+5". RestartAfterSucess then saves all 5.
        Assert.InRange(EconomyManager.instance.coins, 1, 4);
        Assert.NotEqual("+5", gm.characterCoinsText.text);

        gm.RestartAfterSucess();
        Run(0.05f);
        Assert.Equal(5, PlayerPrefs.GetInt("coins"));
        Assert.Equal(0, BetweenLevelsScript.store.GameScore);
        Assert.Equal("2", Screen("Level"));
    }

    [Fact]
    public void RestartResetsTheScoreAndHomeGoesToTheMenu()
    {
        var gm = Start(1);
        Cross(0);
        gm.RestrtGame();
        Run(Frame);
        Assert.Equal(0, BetweenLevelsScript.store.GameScore);
        Assert.Equal(1, Gm.spawnCounter);
        Gm.Home();
        Run(Frame);
        Assert.Equal("Menu", Host.Scene);
    }

    [Fact]
    public void LevelLooksFollowColoursSkinAndCharacter()
    {
        // Item 1 is marked bought and in use before the menu loads, so the car's only child is
        // expected to carry that used skin's name.
        PlayerPrefs.SetString("item-1-bought", "True");
        PlayerPrefs.SetString("item-1-used", "True");
        Load("Menu");
        var skin = EconomyManager.instance.storeUsedItem;
        PlayerPrefs.SetInt("level", 2);
        Find<MainMenu>().PlayGame();
        Run(Frame);
        Run(Frame);
        var gm = Gm;
        var colors = Find<ColorManager>();
        // Level 2 takes index 1 of both colour tables.
        Assert.Equal(colors.BackgroundColors[1], colors.MainCamera.backgroundColor);
        Assert.Equal(colors.pillarColors[1], colors.pillarMaterial.color);
        var car = gm.player.transform.Find("Car");
        Assert.Equal(1, car.childCount);
        Assert.Equal(skin.name, car.GetChild(0).name);
        Assert.Same(car.GetChild(0).GetComponent<Animator>(), gm.player.GetComponent<PlayerController>().anim);
        Assert.Equal(1, gm.character.transform.Find("Holder").childCount);
        Assert.True(gm.HighScore.transform.localScale.x < 1);
        Run(1.2f);
        Assert.Equal(Vector3.one, gm.HighScore.transform.localScale);
        // lastShot is the clip the target pillar last played, and it must be one of the pillar's
        // buildup sounds.
        Assert.Contains(gm.targetPillar.GetComponent<AudioSource>().lastShot, gm.Pillar.GetComponent<pillar_Sounds>().buildupSounds);

        Cross(0);
        Assert.Equal(HapticTypes.LightImpact, MMVibrationManager.lastHaptic);

        // Each character can be picked: over 20 loads both show up.
        var picked = new System.Collections.Generic.HashSet<string>();
        // picked.Count equal to characters.Count means no character went unpicked across the 20
        // reloads.
        for (int i = 0; i < 20; i++)
        {
            Load("Game");
            picked.Add(Gm.character.charInstance.name);
        }
        Assert.Equal(gm.character.characters.Count, picked.Count);
    }
}
