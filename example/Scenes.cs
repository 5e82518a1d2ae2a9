/*
 * Builds every scene in code and registers each builder in Engine.scenes under its name, where
 * Engine.Load looks it up. A builder calls Enter first, which sets current so Program can notice
 * the load. It then creates objects with Make, Box and Body and fills in the fields the scripts
 * read. The static fields keep the components that Program inspects, and each is replaced whenever
 * a builder that sets it runs again. Platform and cloud templates are built inactive and handed to
 * pools or generators.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The engine's part of loading each scene: the objects a scene file would hold, with the fields
/// its inspector would set. Art and audio clips are blank placeholders.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Code tests these layers as bit masks: ground is 1 &lt;&lt; 8 = 256. Obstacles sit on layer 9
    /// so that ground probes skip them.
    /// </summary>
    public const int GroundLayer = 8, ObstacleLayer = 9;
    public static string current;
    public static StoryTeller story;
    public static PlayerController player;
    public static PlatformGenerator generator;
    public static DeathDetect deathDetect;
    public static EnergyBar energyBar;
    public static ScorePercentage percent;
    public static AdsManager ads;

    public static void Register()
    {
        Engine.scenes["Splash"] = Splash;
        Engine.scenes["Story"] = Story;
        Engine.scenes["MainGame"] = MainGame;
        Engine.scenes["GameOver"] = GameOver;
    }

    /// <summary>
    /// Every new GameObject joins Engine.objects in its constructor. The parent is set first, so x
    /// and y are relative to it.
    /// </summary>
    static GameObject Make(string name, float x = 0, float y = 0, Transform parent = null)
    {
        var o = new GameObject(name);
        if (parent != null) o.transform.SetParent(parent);
        o.transform.localPosition = new Vector3(x, y);
        return o;
    }

    static BoxCollider2D Box(GameObject o, float width, float height, bool isTrigger = false)
    {
        var box = o.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        box.isTrigger = isTrigger;
        return box;
    }

    static Rigidbody2D Body(GameObject o, float gravityScale)
    {
        var body = o.AddComponent<Rigidbody2D>();
        body.gravityScale = gravityScale;
        return body;
    }

    static void Enter(string scene)
    {
        current = scene;
        Console.WriteLine();
        Console.WriteLine("=== " + scene + " ===");
    }

    static Sound Sound(string name, bool isSFX, bool loop, bool noLatency = false)
    {
        return new Sound { name = name, clip = new AudioClip { name = name }, volume = 1, pitch = 1, isSFX = isSFX, loop = loop, noLatency = noLatency, format = "wav" };
    }

    /// <summary>
    /// The first scene: the AudioManager kept across loads, the saved settings and Play Games.
    /// </summary>
    public static void Splash()
    {
        Enter("Splash");
        var audio = Make("AudioManager");
        // The object stays inactive while sounds is assigned, so AudioManager's Awake runs only at
        // SetActive(true); AddComponent on an active object would wake it at once.
        audio.SetActive(false);
        // sounds[0] is the music that Program checks at GameOver, and kidjump alone has noLatency.
        audio.AddComponent<AudioManager>().sounds = new[] {
            Sound("backgroundmusic", false, true), Sound("running", true, true),
            Sound("kidjump", true, false, true), Sound("kidland", true, false) };
        audio.SetActive(true);
        Make("GlobalVariables").AddComponent<GlobalVariables>();
        Make("PlayGames").AddComponent<PlayGamesScript>();
        var splash = Make("Splash").AddComponent<SplashScene>();
        splash.splashTime = 2;
        // Story is one of the keys in Register; Engine.Load looks builders up by name, and a
        // missing key throws.
        splash.targetSceneName = "Story";
    }

    public static void Story()
    {
        Enter("Story");
        story = Make("StoryTeller").AddComponent<StoryTeller>();
        // Three sentences with one image each, named story1 to story3.
        story.sentences = new[] { "The city fell asleep.", "A kid kept running.", "Help him get home!" };
        story.sceneImages = new Sprite[story.sentences.Length];
        for (var i = 0; i < story.sceneImages.Length; i++) story.sceneImages[i] = new Sprite { name = "story" + (i + 1) };
        story.sceneBoard = Make("SceneBoard").AddComponent<SpriteRenderer>();
        story.sceneBoard.sprite = story.sceneImages[0];
        story.textDisplay = Make("StoryText").AddComponent<TextMeshProUGUI>();
        story.skipBtn = Make("SkipButton").AddComponent<Button>();
        story.typingSpeed = 0.05f;
        story.frameWait = 1;
        story.targetSceneName = "MainGame";
    }

    public static void MainGame()
    {
        Enter("MainGame");
        Make("GlobalVariables").AddComponent<GlobalVariables>();
        Make("ScoreManager").AddComponent<ScoreManager>().scoreSpeed = 10;

        // The ground is centred at y -0.5 and is 1 high, so its top is at y 0 and it spans x -20
        // to 20.
        var ground = Make("Ground", 0, -0.5f);
        ground.layer = GroundLayer;
        ground.tag = "ground";
        Box(ground, 40, 1);

        // The 1-high player, centred at y 0.5, starts with its feet on that top.
        var playerObject = Make("Player", 0, 0.5f);
        playerObject.tag = "Player";
        Box(playerObject, 1, 1);
        // gravityScale 4 gives a fall of 39.24 units/s², the figure Program's jump planning uses.
        var playerBody = Body(playerObject, 4);
        playerObject.AddComponent<Animator>();
        player = playerObject.AddComponent<PlayerController>();
        playerObject.AddComponent<AdsManager>();
        player.jumpforce = 12;
        player.movespeed = 14;
        player.jumptime = 0.25f;
        // Ground mask 256, probed by a 0.1 circle at the feet (local y -0.5).
        player.whatIsGround = 1 << GroundLayer;
        player.groundCheck = Make("GroundCheck", 0, -0.5f, playerObject.transform).transform;
        player.groundCheckRadius = 0.1f;
        player.jumpRememberTime = 0.15f;
        player.groundRememberTime = 0.1f;
        player.energyTimes = 10;
        player.energyPotionTimes = 4;

        // The camera's children follow it, since a child's position is its parent's plus its local
        // offset: the death zone sits 9 below, the generation point 25 ahead, the destruction
        // point 15 behind and the cloud heights 4 to 7 up.
        var camera = Make("Main Camera");
        deathDetect = camera.AddComponent<DeathDetect>();
        deathDetect.endHeightmax = Make("EndHeightMax").transform;
        deathDetect.distanceThreshold = 4;
        var deathZone = Make("DeathZone", 0, -9, camera.transform);
        deathZone.tag = "death";
        Box(deathZone, 80, 2, true);
        var generationPoint = Make("GenerationPoint", 25, 0, camera.transform).transform;
        Make("PlatformDestructionPoint", -15, 0, camera.transform);
        var cloudMin = Make("CloudMin", 0, 4, camera.transform).transform;
        var cloudMax = Make("CloudMax", 0, 7, camera.transform).transform;

        // x 20 is the Ground's right edge, and y -0.5 is its centre height.
        generator = Make("PlatformGenerator", 20, -0.5f).AddComponent<PlatformGenerator>();
        generator.generaionPoint = generationPoint;
        generator.distanceMin = 2;
        generator.distanceMax = 4;
        generator.maxHeightChange = 1.2f;
        // Four 10-wide fixed platforms and two 8-wide moving ones with spikes.
        generator.theObjectPools = new[] { PlatformPool("Platform", 10, 4, false), PlatformPool("MovingPlatform", 8, 2, true) };
        generator.thePlatform = generator.theObjectPools[0].pooledObject;

        var clouds = Make("BGCloudGenerator", 0, 5).AddComponent<BGCloudGenerator>();
        clouds.generaionPoint = generationPoint;
        clouds.minHeight = cloudMin;
        clouds.maxHeight = cloudMax;
        clouds.playerbody = playerBody;
        clouds.distanceMin = 4;
        clouds.distanceMax = 10;
        clouds.theObjectPools = new BGCloudPooler[2];
        // Two cloud pools of three clouds each, 3 and 6 wide.
        for (var i = 0; i < 2; i++)
        {
            var pool = Make("CloudPool" + i).AddComponent<BGCloudPooler>();
            pool.pooledObject = Cloud("Cloud" + i, 3 + 3 * i, 0);
            pool.pooledAmount = 3;
            clouds.theObjectPools[i] = pool;
        }

        var mover = Make("CloudsMover", 0, 6).AddComponent<CloudsMover>();
        mover.generaionPoint = generationPoint;
        mover.minHeight = cloudMin;
        mover.maxHeight = cloudMax;
        mover.playerbody = playerBody;
        mover.distanceMin = 6;
        mover.distanceMax = 12;
        mover.clouds = new GameObject[3];
        for (var i = 0; i < 3; i++) mover.clouds[i] = Cloud("FarCloud" + i, 4, 5);

        energyBar = Make("EnergyBar").AddComponent<EnergyBar>();
        energyBar.content = Make("EnergyFill", 0, 0, energyBar.transform).AddComponent<Image>();
        percent = ProgressBar();
    }

    /// <summary>
    /// A pool of inactive platform prefabs: potions above, and on moving ones obstacles too.
    /// </summary>
    static ObjectPooler PlatformPool(string name, float width, int amount, bool moving)
    {
        var prefab = Make(name);
        // An inactive template: AddComponent skips Awake on it, and the physics and Program, which
        // look only at active objects, ignore it.
        prefab.SetActive(false);
        prefab.layer = GroundLayer;
        prefab.tag = "ground";
        Box(prefab, width, 1);
        prefab.AddComponent<PlatformDestroyer>();
        var potions = prefab.AddComponent<EnergyPotion>();
        potions.potionObjects = new System.Collections.Generic.List<GameObject>();
        // Potions sit at -width/3, 0 and width/3, 1 above the centre: for width 10 that is x
        // -3.33, 0 and 3.33, half a unit above the top.
        for (var i = -1; i <= 1; i++)
        {
            var potion = Make("Potion", i * width / 3, 1, prefab.transform);
            potion.tag = "energypotion";
            Box(potion, 0.5f, 0.5f, true);
            potions.potionObjects.Add(potion);
        }
        if (moving)
        {
            // gravityScale 0 keeps the physics from pulling the moving platform down.
            Body(prefab, 0);
            prefab.AddComponent<PlatformController>().platformSpeed = -3;
            var obstacles = prefab.AddComponent<ObstaclesScript>();
            obstacles.obstacleObjects = new System.Collections.Generic.List<GameObject>();
            // Spikes sit at ±width/6 (±1.33 for width 8), centred 0.75 up, so the 0.5 box spans
            // 0.5 to 1.0 and rests on the top; layer 9 keeps them out of ground probes.
            foreach (var x in new[] { -width / 6, width / 6 })
            {
                var obstacle = Make("Spikes", x, 0.75f, prefab.transform);
                obstacle.tag = "death";
                obstacle.layer = ObstacleLayer;
                Box(obstacle, 0.5f, 0.5f, true);
                obstacles.obstacleObjects.Add(obstacle);
            }
        }
        var pool = Make(name + "Pool").AddComponent<ObjectPooler>();
        pool.pooledObject = prefab;
        pool.pooledAmount = amount;
        return pool;
    }

    static GameObject Cloud(string name, float width, float z)
    {
        var cloud = Make(name);
        cloud.transform.position = new Vector3(0, 0, z);
        cloud.SetActive(false);
        // SpriteRenderer.bounds reports this size, width by half the width.
        cloud.AddComponent<SpriteRenderer>().size = new Vector2(width, width / 2);
        Body(cloud, 0);
        var parallax = cloud.AddComponent<ParallaxScroller>();
        parallax.minVelocity = -0.06f;
        parallax.maxVelocity = -0.02f;
        cloud.AddComponent<PlatformDestroyer>();
        return cloud;
    }

    static ScorePercentage ProgressBar()
    {
        var progress = Make("Progress").AddComponent<ScorePercentage>();
        progress.content = Make("ProgressFill", 0, 0, progress.transform).AddComponent<Image>();
        progress.percent = Make("PercentText", 0, 0, progress.transform).AddComponent<Text>();
        return progress;
    }

    public static void GameOver()
    {
        Enter("GameOver");
        // GameOver builds another progress bar and repoints percent, so Program reads the bar of
        // the current scene.
        percent = ProgressBar();
        ads = Make("Ads").AddComponent<AdsManager>();
    }
}
