/*
 * Drives the main game scene through simulated frames and key presses. It covers running and
 * jumping, held jumps limited by energy, how forgiving jump timing is, potion pickups, death and
 * game over, platform generation and pooling, clouds, camera following and the score display. Each
 * test begins with Game.Start, and helpers such as Rise and the two Jumps methods restart the
 * scene themselves, so one test can compare several fresh runs. Trigger plants a tagged trigger
 * collider ahead of the player, which the running player reaches within a few frames.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class MainGameTests
{
    /// <summary>
    /// Reads the component on each use, so it follows whichever player the latest Start created.
    /// </summary>
    static Rigidbody2D Body { get { return Scenes.player.GetComponent<Rigidbody2D>(); } }

    static GameObject Trigger(string tag, float ahead)
    {
        var o = new GameObject(tag) { tag = tag };
        // Placed at y 0.5 and ahead units in front of the player's current x.
        o.transform.position = new Vector3(Scenes.player.transform.position.x + ahead, 0.5f);
        o.AddComponent<BoxCollider2D>().isTrigger = true;
        return o;
    }

    // How high a jump rises with Up held on the frames that held() names, and the energy it spends.
    static float Rise(Func<int, bool> held, float energy, out float spent)
    {
        Game.Start("MainGame");
        // Twelve frames let the player settle, so ground is the standing height.
        Game.Run(0.2f);
        // Energy is set after the warm-up, so nothing spent before measuring counts.
        GlobalVariables.currentEnergy = energy;
        var ground = Scenes.player.transform.position.y;
        var peak = ground;
        for (var i = 0; i < 50; i++)
        {
            // Clearing every frame means Up is held only on frames where held(i) is true; a
            // release followed by a press gives a fresh press.
            Input.held.Clear();
            if (held(i)) Input.held.Add(KeyCode.UpArrow);
            Game.Steps(1);
            peak = Math.Max(peak, Scenes.player.transform.position.y);
        }
        spent = energy - GlobalVariables.currentEnergy;
        return peak - ground;
    }

    [Fact]
    public void PlayerRunsAtGameSpeedAndATapJumpsWithSoundsAndAnimator()
    {
        Game.Start("MainGame");
        // At speed 14 for 30 frames the player covers about 7 units, hence the 6.5 to 7.5 range.
        Game.Run(0.5f);
        var p = Scenes.player;
        var animator = p.GetComponent<Animator>().parameters;
        Assert.True(p.isGrounded);
        Assert.Equal(14, Body.velocity.x, 1);
        Assert.InRange(p.transform.position.x, 6.5f, 7.5f);
        Assert.True(Game.Playing("backgroundmusic"));
        Game.Press(1);
        // A single frame of Up sets the vertical velocity to jumpforce at once.
        Assert.Equal(p.jumpforce, Body.velocity.y);
        Game.Steps(2);
        Assert.Equal(1, p.jump);
        Assert.Equal(1, animator["Jump"]);
        Assert.Equal(false, animator["IsGrounded"]);
        Assert.True(Game.Playing("kidjump"));
        // 36 more frames are enough to land, which resets jump and switches from the jump sound to
        // the landing and running sounds.
        Game.Run(0.6f);
        Assert.Equal(0, p.jump);
        Assert.True(Game.Playing("kidland") && Game.Playing("running"));
        Assert.False(Game.Playing("kidjump"));
    }

    [Fact]
    public void HoldingRisesLongerForEnergyOnlyWhileEnergyLastsAndOnlyUntilReleased()
    {
        float tapSpent, holdSpent, emptySpent, againSpent;
        var tap = Rise(i => i < 1, 2.5f, out tapSpent);
        var hold = Rise(i => i < 30, 2.5f, out holdSpent);
        Assert.InRange(tap, 1.5f, 2.2f);
        Assert.True(hold > tap + 2);
        // A one-frame tap spends one frame's worth of energy, so energy drains at one unit per
        // second of holding.
        Assert.Equal(Game.Frame, tapSpent, 3);
        // Holding for 30 frames (0.5 s) with 2.5 energy spends only about jumptime, so the boost
        // is capped by jumptime rather than by the energy left.
        Assert.InRange(holdSpent, Scenes.player.jumptime, Scenes.player.jumptime + 2 * Game.Frame);
        // With no energy, holding rises no higher than a tap and spends nothing.
        Assert.Equal(tap, Rise(i => i < 30, 0, out emptySpent), 2);
        Assert.Equal(0, emptySpent);
        var held = Rise(i => i < 5, 2.5f, out tapSpent);
        // Releasing at frame 5 and pressing again on frames 8 to 19 gains no height, so a second
        // press in the air neither resumes the boost nor jumps again.
        Assert.Equal(held, Rise(i => i < 5 || i > 7 && i < 20, 2.5f, out againSpent), 2);
    }

    // Taps once while falling from a jump: late, just before landing, or early, at the top.
    static bool JumpsOnLandingAfterTap(bool late)
    {
        Game.Start("MainGame");
        Game.Run(0.2f);
        // First jump; the loop then waits past the peak and, for late, until the player has fallen
        // to y 1.2.
        Game.Press(1);
        while (Body.velocity.y > 0 || late && Scenes.player.transform.position.y > 1.2f) Game.Steps(1);
        Game.Press(1);
        // Success means a new jump, seen as upward velocity above 5, starts within 25 frames after
        // the tap.
        return Enumerable.Range(0, 25).Any(i => { Game.Steps(1); return Body.velocity.y > 5; });
    }

    // Runs off the first platform's edge and taps after that many frames in the air.
    static bool JumpsAfterLeavingGround(int frames)
    {
        Game.Start("MainGame");
        while (Scenes.player.transform.position.x < 20 || Scenes.player.isGrounded) Game.Steps(1);
        Game.Steps(frames);
        Game.Press(1);
        // Exact equality with jumpforce shows the tap started a jump on that frame.
        return Body.velocity.y == Scenes.player.jumpforce;
    }

    [Fact]
    public void ATapJustBeforeLandingOrJustAfterLeavingGroundStillJumpsAndOneTapJumpsOnce()
    {
        Assert.True(JumpsOnLandingAfterTap(true));
        // A tap at the top of the jump is too early to be kept until landing.
        Assert.False(JumpsOnLandingAfterTap(false));
        Assert.True(JumpsAfterLeavingGround(0));
        // Four frames after leaving the ground is too late for a jump.
        Assert.False(JumpsAfterLeavingGround(4));
        Game.Start("MainGame");
        Game.Run(0.2f);
        Game.Press(1);
        // One press must give the jump velocity once: none of the next ten frames sees jumpforce
        // again.
        Assert.DoesNotContain(Enumerable.Range(0, 10), i => { Game.Steps(1); return Body.velocity.y == Scenes.player.jumpforce; });
    }

    [Fact]
    public void APotionTouchedIsUsedUpAndRefillsEnergyShownByTheBar()
    {
        Game.Start("MainGame");
        // One frame first so the player exists before Trigger reads its position.
        Game.Steps(1);
        var potion = Trigger("energypotion", 2);
        GlobalVariables.currentEnergy = 1;
        Game.Run(0.2f);
        Assert.False(potion.activeSelf);
        // A potion adds a quarter of actualEnergy; if actualEnergy were 8, energy would go from 1
        // to 3.
        Assert.Equal(1 + GlobalVariables.actualEnergy / 4, GlobalVariables.currentEnergy, 3);
        // The bar's fill is the fraction of current over actual energy.
        Assert.Equal(GlobalVariables.currentEnergy / GlobalVariables.actualEnergy, Scenes.energyBar.content.fillAmount, 3);

        // At full energy the potion is still used up, but energy stays at its cap.
        GlobalVariables.currentEnergy = GlobalVariables.actualEnergy;
        potion = Trigger("energypotion", 2);
        Game.Run(0.2f);
        Assert.False(potion.activeSelf);
        Assert.Equal(GlobalVariables.actualEnergy, GlobalVariables.currentEnergy);
    }

    /// <summary>
    /// Best 100 is below the score of 500, so best becomes about 500; best 1000 is above it and is
    /// kept.
    /// </summary>
    [Theory]
    [InlineData(100, 500)]
    [InlineData(1000, 1000)]
    public void TouchingDeathKeepsTheBestScoreShowsTheBannerStopsMusicAndLoadsGameOver(int best, int expected)
    {
        Game.Start("MainGame");
        GlobalVariables.currentScore = 500;
        GlobalVariables.BestScore = best;
        Game.Steps(1);
        Trigger("death", 2);
        Game.Run(0.2f);
        Assert.Equal("GameOver", Scenes.current);
        // The upper slack of 3 allows for score gained during the 12 frames before death.
        Assert.InRange(GlobalVariables.BestScore, expected, expected + 3);
        Assert.Equal(GlobalVariables.BestScore, PlayerPrefs.GetInt("BestScore"));
        Assert.True(Advertisement.Banner.isShowing);
        Assert.False(Game.Playing("backgroundmusic") || Game.Playing("running"));
    }

    [Fact]
    public void PlatformsArePlacedAheadWithGapsPotionsAndObstaclesAndReturnToThePoolBehind()
    {
        Game.Start("MainGame");
        // The player is disabled and weightless so it neither moves nor dies, and the deathDetect
        // object is moved by hand 0.5 units a frame in its place.
        Scenes.player.enabled = false;
        Body.gravityScale = 0;
        var camera = Scenes.deathDetect.transform;
        var active = new List<GameObject>();
        var obstacles = new HashSet<string>();
        // lastRight starts at 20 as the right edge of the starting ground, and lastY at its
        // height.
        float lastRight = 20, lastY = -0.5f;
        int placed = 0, returned = 0;
        for (var i = 0; i < 300; i++)
        {
            camera.position = camera.position + new Vector3(0.5f, 0);
            Game.Steps(1);
            // The starting object named Ground is left out; only generated platforms are tracked.
            var now = Engine.objects.Where(o => o.tag == "ground" && o.name != "Ground" && o.activeSelf).ToList();
            foreach (var p in now.Except(active))
            {
                var box = p.GetComponent<BoxCollider2D>();
                // Each newly placed platform's left edge is 2 to 4 units past the previous one's
                // right edge.
                Assert.InRange(p.transform.position.x - box.size.x / 2 - lastRight, 2, 4);
                Assert.InRange(p.transform.position.y - lastY, -1.2f, 1.2f);
                Assert.InRange(Program.Shown(p, "energypotion"), 1, 2);
                // Records which death children are active as a string such as "101"; more than two
                // distinct patterns must appear.
                obstacles.Add(string.Join("", p.transform.children.Where(c => c.tag == "death").Select(c => c.gameObject.activeSelf ? 1 : 0)));
                lastRight = p.transform.position.x + box.size.x / 2;
                lastY = p.transform.position.y;
                placed++;
            }
            foreach (var p in active.Except(now))
            {
                // A platform is returned to the pool only once it is more than 15 units behind the
                // moved object, and its potions are hidden.
                Assert.True(p.transform.position.x < camera.position.x - 15);
                Assert.Equal(0, Program.Shown(p, "energypotion"));
                returned++;
            }
            active = now;
        }
        Assert.True(placed > 6 && returned > 3);
        Assert.True(obstacles.Count > 2);
    }

    [Fact]
    public void APoolGrowsWhenAllAreBusyWithOwnPotionsAndMovingPlatformsSpeedUpWithScore()
    {
        Game.Start("MainGame");
        Game.Steps(1);
        var pool = Scenes.generator.theObjectPools[1];
        // An inactive object is handed out again until it is activated.
        Assert.Same(pool.getPooledObject(), pool.getPooledObject());
        var taken = new List<GameObject>();
        for (var i = 0; i < 3; i++)
        {
            var o = pool.getPooledObject();
            Assert.False(o.activeSelf);
            Assert.DoesNotContain(o, taken);
            // Each pooled copy carries its own potions, parented to that copy.
            Assert.All(o.GetComponent<EnergyPotion>().potionObjects, potion => Assert.Same(o.transform, potion.transform.parent));
            Assert.Equal(0, Program.Shown(o, "energypotion"));
            o.SetActive(true);
            taken.Add(o);
        }
        UnityEngine.Object.FindObjectOfType<ScoreManager>().score = 200;
        Game.Steps(2);
        Assert.Equal(-3 + 20, taken[0].GetComponent<Rigidbody2D>().velocity.x, 0);
    }

    [Fact]
    public void CloudsSpawnAtThePlayersSpeedDriftAtTheirOwnRatesAndTheFixedSetIsReused()
    {
        Game.Start("MainGame");
        Game.Run(0.5f);
        var clouds = Engine.objects.Where(o => o.activeSelf && o.GetComponent<ParallaxScroller>() != null).ToList();
        Assert.Contains(clouds, c => c.name.StartsWith("Cloud"));
        Assert.Equal(3, clouds.Count(c => c.name.StartsWith("FarCloud")));
        // Every active cloud moves at 14 along x, matching the running player.
        Assert.All(clouds, c => Assert.Equal(14, c.GetComponent<Rigidbody2D>().velocity.x, 1));
        var before = clouds.Select(c => c.transform.position.x).ToList();
        var mover = UnityEngine.Object.FindObjectOfType<CloudsMover>().transform.position.x;
        // Moving the deathDetect object 100 units ahead in one frame tests whether clouds follow
        // it.
        Scenes.deathDetect.transform.position = Scenes.deathDetect.transform.position + new Vector3(100, 0);
        Game.Steps(1);
        // Drift is each cloud's movement beyond what its velocity alone gives in one frame.
        var drift = clouds.Select((c, i) => c.transform.position.x - before[i] - c.GetComponent<Rigidbody2D>().velocity.x * Game.Frame).ToList();
        // Between -0.02 and -0.06 per frame is -1.2 to -3.6 units per second at 60 fps.
        Assert.All(drift, d => Assert.InRange(d, -0.0601f, -0.0199f));
        Assert.True(drift.Distinct().Count() > 1);
        // The CloudsMover stays put, so the fixed cloud set is reused rather than moved along.
        Assert.Equal(mover, UnityEngine.Object.FindObjectOfType<CloudsMover>().transform.position.x);
    }

    [Fact]
    public void CameraAndDeathZoneFollowThePlayerAndVerticalMovesStopPastTheThreshold()
    {
        Game.Start("MainGame");
        Game.Run(0.5f);
        var camera = Scenes.deathDetect.transform;
        var player = Scenes.player.transform;
        Assert.Equal(player.position.x, camera.position.x, 3);
        Assert.Equal(camera.position.x, GameObject.Find("DeathZone").transform.position.x, 3);
        player.position = player.position + new Vector3(0, 2);
        Game.Steps(1);
        // Raising the player by 2 moves the camera up to match.
        Assert.Equal(2, camera.position.y, 1);
        player.position = player.position + new Vector3(0, 10);
        Game.Steps(1);
        // A further 10 units is past the threshold, so the camera stays at 2 while still following
        // in x.
        Assert.Equal(2, camera.position.y, 1);
        Assert.Equal(player.position.x, camera.position.x, 3);
    }

    [Fact]
    public void ScoreGrowsWithTimeFromTheCarriedScoreAndShowsAsPercent()
    {
        Game.Start("MainGame");
        GlobalVariables.currentScore = 100;
        Game.Run(1);
        // Sixty frames add about 10 to the carried 100, i.e. about 10 points a second.
        Assert.InRange(GlobalVariables.currentScore, 109, 110);
        // A score of 6000 fills the bar and reads as 100%, since the text is score divided by 60.
        Assert.Equal(GlobalVariables.currentScore / 6000f, Scenes.percent.content.fillAmount, 4);
        Assert.Equal((GlobalVariables.currentScore / 60f).ToString("F2") + "%", Scenes.percent.percent.text);
        UnityEngine.Object.FindObjectOfType<ScoreManager>().score = 7000;
        Game.Steps(1);
        // 7000 would read 116.67%, but the text is capped at 100.00%.
        Assert.Equal("100.00%", Scenes.percent.percent.text);
    }
}
