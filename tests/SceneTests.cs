/*
 * Covers the scenes around the main game: splash timing, the story's typed text and skip rule,
 * settings read from and written to PlayerPrefs, how game speed follows score, the single lasting
 * AudioManager, and how the sound and music preferences gate playback. The story test uses its own
 * prefs file, so a second load in the same test sees what the first run saved.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class SceneTests
{
    [Fact]
    public void SplashWaitsItsTimeSetsInitAndLoadsStory()
    {
        Game.Start("Splash");
        // 1.9 s is 114 frames; Story must appear between 1.9 and 2.1 s.
        Game.Run(1.9f);
        Assert.Equal("Splash", Scenes.current);
        Assert.Equal(GlobalVariables.GameState.Init, GlobalVariables.currentState);
        Game.Run(0.2f);
        Assert.Equal("Story", Scenes.current);
    }

    [Fact]
    public void StoryTypesEachSentenceThenLoadsGameAndTheNextRunCanSkip()
    {
        var prefs = Path.GetTempFileName();
        // The file is deleted so the first run starts with no saved prefs.
        File.Delete(prefs);
        Game.Start("Story", prefs);
        Game.Run(0.2f);
        Assert.False(Scenes.story.skipBtn.gameObject.activeSelf);
        var typed = Scenes.story.textDisplay.text;
        // Twelve frames type between 2 and 6 characters of the first sentence.
        Assert.InRange(typed.Length, 2, 6);
        Assert.StartsWith(typed, Scenes.story.sentences[0]);
        Game.Run(3);
        Assert.Equal("A kid", Scenes.story.textDisplay.text.Substring(0, 5));
        Assert.Same(Scenes.story.sceneImages[1], Scenes.story.sceneBoard.sprite);
        while (Scenes.current == "Story" && Time.time < 20) Game.Steps(1);
        Assert.Equal("MainGame", Scenes.current);
        Assert.Same(Scenes.story.sceneImages[2], Scenes.story.sceneBoard.sprite);

        // Reopening the same file loads what the first run saved, so the skip button is now shown.
        PlayerPrefs.Open(prefs);
        Engine.Load("Story");
        Game.Steps(1);
        Assert.True(Scenes.story.skipBtn.gameObject.activeSelf);
        Scenes.story.Skip();
        Game.Steps(1);
        Assert.Equal("MainGame", Scenes.current);
        File.Delete(prefs);
    }

    [Fact]
    public void SettingsAreReadDefaultsWrittenAndSpeedFollowsScore()
    {
        Game.Start("Splash");
        PlayerPrefs.SetInt("SoundPref", 0);
        PlayerPrefs.SetInt("BestScore", 42);
        PlayerPrefs.SetString("LastPlayed", "Platform");
        GlobalVariables.currentScore = 2000;
        Game.Steps(1);
        Assert.False(GlobalVariables.SoundPref);
        Assert.True(GlobalVariables.MusicPref);
        Assert.Equal(42, GlobalVariables.BestScore);
        Assert.Equal("Platform", GlobalVariables.lastPlayed);
        Assert.Equal(1, PlayerPrefs.GetInt("MusicPref"));
        Assert.Equal(0, PlayerPrefs.GetInt("noAds"));
        // At score 2000 speed is 16, and gamePercent is the score as a fraction of 6000.
        Assert.Equal(16, GlobalVariables.gameSpeed, 3);
        Assert.Equal(2000 / 6000f, GlobalVariables.gamePercent, 5);

        // Speed is only recomputed while at most 17, so it freezes just above.
        GlobalVariables.currentScore = 3001;
        Game.Steps(1);
        GlobalVariables.currentScore = 5000;
        Game.Steps(1);
        Assert.Equal(17.001f, GlobalVariables.gameSpeed, 3);
    }

    [Fact]
    public void OneAudioManagerSurvivesLoadsAndADuplicateDestroysItself()
    {
        Game.Start("Splash");
        var first = AudioManager.Instance;
        // Running Splash again builds a second AudioManager, which must destroy itself and leave
        // the first as Instance.
        Scenes.Splash();
        Game.Steps(1);
        Assert.Same(first, AudioManager.Instance);
        Assert.Single(Engine.objects, o => o.GetComponent<AudioManager>() != null);
        Engine.Load("Story");
        Assert.True(first.gameObject.activeInHierarchy);
        // soundId indexes AndroidNativeAudio.files, so it maps each sound to its loaded file.
        Assert.Equal("kidjump.wav", AndroidNativeAudio.files[Game.Sound("kidjump").soundId]);
    }

    [Fact]
    public void PlayAndStopObeySoundAndMusicPrefs()
    {
        Game.Start("Splash");
        var audio = AudioManager.Instance;
        GlobalVariables.SoundPref = GlobalVariables.MusicPref = false;
        foreach (var s in audio.sounds) audio.Play(s.name);
        Assert.DoesNotContain(audio.sounds, s => Game.Playing(s.name));

        GlobalVariables.MusicPref = true;
        audio.Play("backgroundmusic");
        audio.Play("running");
        Assert.True(Game.Playing("backgroundmusic"));
        // The music preference allows backgroundmusic but not running, so running follows the
        // sound preference.
        Assert.False(Game.Playing("running"));

        GlobalVariables.SoundPref = true;
        GlobalVariables.MusicPref = false;
        audio.Play("kidjump");
        // Unknown names are ignored by Play and Stop rather than throwing.
        audio.Play("nosuchsound");
        Assert.True(Game.Playing("kidjump"));
        audio.Stop("kidjump");
        audio.Stop("nosuchsound");
        Assert.False(Game.Playing("kidjump"));
    }
}
