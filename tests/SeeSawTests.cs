/*
 * Plays the see-saw scene: holding spins the airborne player, a landing scores height times flips
 * and pays coins, launch force follows the flip count, a tilted landing ends the game, and the
 * store and detection area open, close and react. Started loads the scene and presses start.
 * SpinSecondPlayer waits 1.08 s, about 65 frames, for the first landing to launch player 2 before
 * it holds.
 */
using UnityEngine;
using Xunit;

public class SeeSawTests : SceneTest
{
    static gameManager Started()
    {
        Load("Game1");
        var gm = Find<gameManager>();
        gm.OnStartClicked();
        return gm;
    }

    /// <summary>Waits for the first landing, which launches player 2, then spins it while held.</summary>
    static void SpinSecondPlayer(float seconds)
    {
        Run(1.08f);
        Hold(seconds);
    }

    [Fact]
    public void HoldingFlipsThePlayerAndALandingScoresHeightTimesFlips()
    {
        var gm = Started();
        SpinSecondPlayer(0.35f);
        // tapiaho's fillAmount rises while the press is held.
        Assert.True(gm.tapiaho.fillAmount > 0);
        // numberOfFlips reads 1 during the counted flip and returns to 0 on landing, and
        // totalPoints then holds the height.
        RunUntil(() => gm.numberOfFlips == 1);
        Assert.Equal("X1", gm.comboUI.text);
        int coinsAfterFirstLanding = gm.economyManager.coins;
        float rampBefore = gm.ramp.transform.eulerAngles.z;
        RunUntil(() => gm.numberOfFlips == 0);
        int height = gm.totalPoints;

        Assert.False(gm.GameOverCam.activeSelf);
        Assert.True(height > 600);
        // Each full 100 points of height pays one coin, so 640 points adds 6.
        Assert.Equal(height / 100, gm.economyManager.coins - coinsAfterFirstLanding);
        Assert.Equal((13f, 45f), (gm.currentForce, gm.player2.rotationTorque));
        Run(1f);
        Assert.True(gm.player1.transform.position.y > 3);
        Assert.NotEqual(rampBefore, gm.ramp.transform.eulerAngles.z);
        // The label shows the height divided by 100, then times 3.2 and truncated. For 640 that is
        // 6 × 3.2 = 19.2, shown as "19".
        Assert.Equal(((int)(height / 100 * 3.2)).ToString(), gm.hightUI.text);
        Assert.True(gm.pb.time > 0);
    }

    [Fact]
    public void ForceFollowsMoreEqualAndFewerFlips()
    {
        Load("Game1");
        var gm = Find<gameManager>();
        foreach (var (flips, force) in new[] { (2, 14f), (2, 14.5f), (1, 13.5f) })
        {
            float before = gm.currentForce;
            // The lambda sets numberOfFlips again every frame until the manager changes
            // currentForce, so each step sees a single flip count.
            RunUntil(() =>
            {
                gm.numberOfFlips = flips;
                return gm.currentForce != before;
            });
            Assert.Equal(force, gm.currentForce);
        }
        Assert.Equal(3, gm.expectedFlips);
        // The expected torque adds up to 47.5.
        Assert.Equal(40 + 2 * 5 + 2.5f - 5, gm.player1.rotationTorque);
    }

    [Fact]
    public void TiltedLandingEndsTheGame()
    {
        PlayerPrefs.SetInt("coins", 3);
        var gm = Started();
        SpinSecondPlayer(0.65f);
        RunUntil(() => gm.GameOverCam.activeSelf);
        Assert.False(gm.GameCam.activeSelf);
        Assert.Equal(gm.economyManager.coins, PlayerPrefs.GetInt("coins"));
        Assert.Equal(RigidbodyConstraints.None, gm.player2.GetComponent<Rigidbody>().constraints);
        // The GameOver trigger is not set 0.9 s after the game-over camera shows, but is set by
        // 1.1 s.
        Run(0.9f);
        Assert.DoesNotContain("GameOver", gm.CanvasAnimator.triggers);
        Run(0.2f);
        Assert.Contains("GameOver", gm.CanvasAnimator.triggers);

        // Restarting reloads Game1, and within 3 frames a new manager has replaced the old one.
        gm.OnRestartClicked();
        Run(0.05f);
        Assert.NotSame(gm, Find<gameManager>());
        Assert.Equal("Game1", Host.Scene);
    }

    [Fact]
    public void StoreOpensAndClosesOverTheGame()
    {
        var gm = Started();
        Assert.False(gm.store.activeSelf);
        gm.OnStoreClicked();
        Run(Frame);
        // Opening the store mutes the audio and hides the main canvas, and closing it undoes both.
        Assert.True(gm.store.activeSelf && gm.audioSource.mute);
        Assert.False(gm.mainCanvas.activeSelf);

        gm.store.GetComponent<ScrollStore>().OnCloseClicked();
        Assert.False(gm.store.activeSelf || gm.audioSource.mute);
        Assert.True(gm.mainCanvas.activeSelf);
    }

    [Fact]
    public void AreaDetectsThePlayerAndTheCameraFollows()
    {
        Load("Game1");
        var area = Find<seeSawCaracterDetection>();
        Run(Frame);
        // The area reports the player inside after one frame and outside after 1.5 s, with the
        // animator's ISINSIDE flag matching each time.
        Assert.True(area.isInside && area.Anim.GetBool("ISINSIDE"));
        Run(1.5f);
        Assert.False(area.isInside || area.Anim.GetBool("ISINSIDE"));

        var camera = Find<FollowCamera>();
        // Following with "right" brings the camera within 2.5 units of the target after 1 s.
        camera.Follow(area.transform, "right");
        Run(1f);
        Assert.True(Vector3.Distance(camera.transform.position, area.transform.position) < 2.5f);
    }
}
