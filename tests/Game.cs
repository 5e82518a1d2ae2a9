/*
 * Rebuilds a fresh engine and its static game state, then drives it frame by frame at a fixed 60
 * Hz step, with helpers to hold Up and look sounds up by name. Start must come before Run, Steps,
 * Press, Sound or Playing, because they read the scene and AudioManager it creates. The assembly
 * attribute runs tests one at a time because all of this state is static.
 */
using System;
using System.IO;
using System.Linq;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Monetization;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the scenes as example/ builds them, on a fresh engine, with the first scene's
/// AudioManager kept as the game keeps it.
/// </summary>
static class Game
{
    public const float Frame = 1 / 60f;
    public static StringWriter output;

    public static void Start(string scene, string prefsFile = null)
    {
        Engine.Reset();
        PlayerPrefs.Open(prefsFile);
        UnityEngine.Debug.logFile = null;
        UnityEngine.Random.InitState(1);
        // Each Start swaps in a new writer, so output holds only what the current test printed.
        Console.SetOut(output = new StringWriter());
        AudioManager.Instance = null;
        GlobalVariables.currentScore = GlobalVariables.BestScore = GlobalVariables.gameTimes = 0;
        GlobalVariables.gameSpeed = 0;
        GlobalVariables.SoundPref = GlobalVariables.MusicPref = true;
        GlobalVariables.noAds = false;
        Monetization.isInitialized = Advertisement.isInitialized = Advertisement.Banner.isShowing = false;
        Monetization.result = ShowResult.Finished;
        PlayGamesPlatform.Instance = null;
        PlayGamesPlatform.signInFails = false;
        Scenes.Register();
        // Splash is loaded before any requested scene so that its objects exist first, and it is
        // not loaded a second time when it is the target.
        Engine.Load("Splash");
        if (scene != "Splash") Engine.Load(scene);
    }

    /// <summary>
    /// Rounds to the nearest whole frame: 0.5 s gives 30 frames and 0.2 s gives 12.
    /// </summary>
    public static void Run(float seconds) { Steps((int)Math.Round(seconds / Frame)); }

    public static void Steps(int frames)
    {
        for (var i = 0; i < frames; i++) Engine.Step(Frame);
    }

    public static void Press(int frames)
    {
        Input.held.Add(KeyCode.UpArrow);
        Steps(frames);
        Input.held.Clear();
    }

    /// <summary>
    /// Throws if no sound has that name, because First finds no match.
    /// </summary>
    public static Sound Sound(string name) { return AudioManager.Instance.sounds.First(s => s.name == name); }

    public static bool Playing(string name) { return Program.Playing(Sound(name)); }
}
