/*
 * Main steps the engine one 1/60 s frame at a time, for at most 300 simulated seconds. After each
 * step it compares the scene name it last saw with Scenes.current to notice a load. Entered resets
 * the per-scene state, and the Show methods turn what the scene's objects hold into printed lines,
 * reading the components that Scenes keeps in static fields. During a run, Play chooses which Up
 * presses to put in Input.held. The engine copies that set at the start of the next step, so each
 * choice takes effect one frame later. The loop ends when the second GameOver sets done.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The start: builds the first scene, runs the frame loop with scripted input (taps and holds of
/// the Up key) and prints what a player would see. The scenes' buttons are pressed by calling the
/// methods they would call.
/// </summary>
public static class Program
{
    const float Frame = 1 / 60f;
    static string scene, typed = "";
    static Sprite image;
    /// <summary>
    /// framesInScene is 0 on the pass that sees a new scene. hold is how many more frames Up stays
    /// down. lastJump and lastSecond are the last jump state and the last whole second printed.
    /// </summary>
    static int framesInScene, gameOvers, hold, lastJump, lastSecond;
    static float sceneStart, energy;
    static bool buffered, done;
    static HashSet<GameObject> potions = new HashSet<GameObject>(), platforms = new HashSet<GameObject>();

    public static void Main()
    {
        // A fixed seed makes every Random draw, such as each obstacle's on/off choice, repeat from
        // run to run.
        UnityEngine.Random.InitState(2);
        Scenes.Register();
        Engine.Load("Splash");
        while (!done && Time.time < 300)
        {
            Engine.Step(Frame);
            framesInScene++;
            // Load runs at the end of Step, so a new scene is noticed in the pass that builds it,
            // before its Start methods run; the other branches begin on the next pass.
            if (scene != Scenes.current) Entered();
            else if (scene == "Story") ShowStory();
            else if (scene == "MainGame") ShowRun();
            else if (scene == "GameOver" && framesInScene == 1) GameOver();
        }
        Console.WriteLine();
    }

    static string T() { return "[" + (Time.time - sceneStart).ToString("F2") + "s] "; }

    static void Entered()
    {
        scene = Scenes.current;
        framesInScene = 0;
        sceneStart = Time.time;
        image = null;
        if (scene == "MainGame")
        {
            lastJump = lastSecond = 0;
            buffered = false;
            platforms.Clear();
            energy = GlobalVariables.currentEnergy;
            Play();
        }
        if (scene == "GameOver")
        {
            var music = AudioManager.Instance.sounds[0];
            Console.WriteLine("The player died; best score " + GlobalVariables.BestScore + ", saved " + PlayerPrefs.GetInt("BestScore") + "; music playing: " + music.source.isPlaying);
        }
    }

    static void ShowStory()
    {
        var story = Scenes.story;
        // On the first pass after entering, the StoryTeller's Start has already run in that step,
        // so the skip button's state is settled.
        if (framesInScene == 1 && story.skipBtn.gameObject.activeSelf)
        {
            Console.WriteLine("Skip button shown (story watched before): pressed");
            story.Skip();
            return;
        }
        if (story.sceneBoard.sprite != image)
        {
            image = story.sceneBoard.sprite;
            Console.Write((typed.Length > 0 ? "\n" : "") + "[image " + image.name + "] ");
            typed = "";
        }
        // Only the characters added since the last frame are written; this needs the text to grow
        // by appending until the image changes.
        Console.Write(story.textDisplay.text.Substring(typed.Length));
        typed = story.textDisplay.text;
    }

    /// <summary>
    /// The scripted player: a first tap, a tap just before landing, then at each edge a jump held
    /// just long enough to land on the next platform past its obstacles. After 12 seconds it
    /// stops pressing and the run ends in a gap.
    /// </summary>
    static void Play()
    {
        // Held keys are rebuilt every frame, so Up is released unless a branch below adds it
        // again.
        Input.held.Clear();
        var p = Scenes.player;
        var pos = p.transform.position;
        // A running hold comes first, so a jump finishes even after the 12 s cutoff; the first tap
        // comes 5 passes into the run.
        if (hold > 0)
        {
            Input.held.Add(KeyCode.UpArrow);
            hold--;
        }
        else if (Time.time - sceneStart > 12) return;
        else if (framesInScene == 5) Press(1, "tap");
        else if (!p.isGrounded && !buffered && p.GetComponent<Rigidbody2D>().velocity.y < 0 && Ground(pos.x, pos.y - 0.9f))
        {
            buffered = true;
            Press(1, "tap just before landing");
        }
        else if (p.isGrounded && p.GetComponent<Rigidbody2D>().velocity.y <= 0 && (!Ground(pos.x + 1.5f, pos.y - 0.6f) || Ground(pos.x + 1.5f, pos.y - 0.3f))) Leap(p, pos);
    }

    /// <summary>
    /// Only the ground layer is probed (mask 1 &lt;&lt; 8 = 256), so potions and spikes never
    /// count; a null collider converts to false.
    /// </summary>
    static bool Ground(float x, float y) { return Physics2D.OverlapCircle(new Vector2(x, y), 0.1f, 1 << Scenes.GroundLayer); }

    /// <summary>
    /// Play calls this when the player is grounded and not rising and, 1.5 ahead, either no ground
    /// lies just below the feet (an edge) or ground reaches 0.2 above them (a step up).
    /// </summary>
    static void Leap(PlayerController p, Vector3 pos)
    {
        var standing = Physics2D.OverlapCircle(p.groundCheck.position, p.groundCheckRadius, p.whatIsGround);
        // This picks the nearest platform by centre whose right edge is more than 2 ahead,
        // skipping the one underfoot; with none, no key is pressed.
        var next = Engine.objects.Where(o => o.activeInHierarchy && o.tag == "ground").Select(o => o.GetComponent<BoxCollider2D>())
            .Where(b => b != standing && b.transform.position.x + b.size.x / 2 > pos.x + 2).OrderBy(b => b.transform.position.x).FirstOrDefault();
        if (next == null) return;
        // Aim 1.5 past the next left edge, or past the player if that edge is already behind: at x
        // 10, a 10-wide platform centred at 20 gives 16.5.
        var target = Math.Max(next.transform.position.x - next.size.x / 2, pos.x) + 1.5f;
        foreach (var spikes in next.transform.children.Where(c => c.gameObject.activeSelf && c.tag == "death")) target = Math.Max(target, spikes.position.x + 2);
        var rise = next.transform.position.y + next.size.y / 2 - (pos.y - 0.5f);
        var gravity = -Physics2D.gravity.y * p.GetComponent<Rigidbody2D>().gravityScale;
        var frames = 1;
        // The model rises at jumpforce for the extra held time boost, then flies ballistically.
        // The loop keeps the fewest frames whose apex clears rise and whose travel at gameSpeed
        // reaches the target, or else 15. With jumpforce 12 and gravity 39.24, a tap on level
        // ground peaks 1.83 high and lasts 0.61 s.
        for (; frames < 15; frames++)
        {
            var boost = (frames - 1) / 60f;
            var top = p.jumpforce * boost + p.jumpforce * p.jumpforce / (2 * gravity);
            if (top > rise && GlobalVariables.gameSpeed * (boost + p.jumpforce / gravity + Math.Sqrt(2 * (top - rise) / gravity)) >= target - pos.x) break;
        }
        Press(frames, frames == 1 ? "tap" : "hold " + frames + " frames");
    }

    /// <summary>
    /// Press(3) holds Up on this frame and, through hold = 2, on the next two.
    /// </summary>
    static void Press(int frames, string how)
    {
        Console.WriteLine(T() + "Up: " + how);
        Input.held.Add(KeyCode.UpArrow);
        hold = frames - 1;
    }

    static void ShowRun()
    {
        var p = Scenes.player;
        if (p.jump != lastJump)
        {
            var rising = p.GetComponent<Rigidbody2D>().velocity.y > 0;
            Console.WriteLine(T() + (p.jump == 0 ? "land" : rising ? "jump" : "fall") + ", sounds: " + string.Join(", ", AudioManager.Instance.sounds.Where(Playing).Select(s => s.name)));
            lastJump = p.jump;
        }
        var shown = Engine.objects.Where(o => o.tag == "energypotion" && o.activeInHierarchy).ToList();
        // A potion that is gone while its platform is still active was picked up; potions hidden
        // by a platform returning to the pool are not counted.
        foreach (var taken in potions.Where(o => !shown.Contains(o) && o.transform.parent.gameObject.activeInHierarchy))
            Console.WriteLine(T() + "potion taken, it disappears: energy " + energy.ToString("F2") + " -> " + GlobalVariables.currentEnergy.ToString("F2"));
        potions = new HashSet<GameObject>(shown);
        energy = GlobalVariables.currentEnergy;
        // Add is true only the first time, so each placement prints once; ToList runs the filter
        // before printing, and the starting Ground is left out.
        foreach (var platform in Engine.objects.Where(o => o.tag == "ground" && o.name != "Ground" && o.activeSelf && platforms.Add(o)).ToList())
            Console.WriteLine(T() + platform.name + " placed ahead at " + (Vector2)platform.transform.position + ": " + Shown(platform, "energypotion") + " potions, " + Shown(platform, "death") + " obstacles");
        foreach (var platform in platforms.Where(o => !o.activeSelf).ToList())
        {
            Console.WriteLine(T() + platform.name + " back in the pool behind: " + Shown(platform, "energypotion") + " potions showing");
            platforms.Remove(platform);
        }
        if (Time.time - sceneStart >= lastSecond + 1)
        {
            lastSecond++;
            var clouds = Engine.objects.Count(o => o.activeInHierarchy && o.GetComponent<ParallaxScroller>() != null);
            Console.WriteLine(T() + "score " + GlobalVariables.currentScore + ", speed " + GlobalVariables.gameSpeed.ToString("F2")
                + ", energy bar " + (Scenes.energyBar.content.fillAmount * 100).ToString("F0") + "%, progress " + Scenes.percent.percent.text
                + ", clouds " + clouds + ", player " + (Vector2)p.transform.position + ", camera " + (Vector2)Scenes.deathDetect.transform.position);
        }
        Play();
    }

    public static int Shown(GameObject platform, string tag) { return platform.transform.children.Count(c => c.tag == tag && c.gameObject.activeSelf); }

    public static bool Playing(Sound s) { return s.noLatency ? AndroidNativeAudio.streams.ContainsKey(s.streamId) : s.source.isPlaying; }

    /// <summary>
    /// The first GameOver: RandomAds, then the continue button's rewarded video. The second: an
    /// interstitial, the best score to a leaderboard, achievements, and both Play Games UIs.
    /// </summary>
    static void GameOver()
    {
        Console.WriteLine("Progress shown: " + Scenes.percent.percent.text);
        var ads = Scenes.ads;
        if (++gameOvers == 1)
        {
            Console.WriteLine("RandomAds (3 in 10)");
            ads.RandomAds();
            if (ads.isAdReady(true))
            {
                Console.WriteLine("Continue button: rewarded video");
                ads.ShowRewardedAd();
            }
            return;
        }
        Console.WriteLine("Home button: interstitial video");
        ads.ShowAd();
        PlayGamesScript.AddScoreToLeaderboard("leaderboard_best_score", GlobalVariables.BestScore);
        PlayGamesScript.UnlockAchievement("achievement_first_fall");
        PlayGamesScript.IncrementAchievement("achievement_runner", 2);
        PlayGamesScript.ShowAchievementsUI();
        PlayGamesScript.ShowLeaderboardsUI();
        done = true;
    }
}
