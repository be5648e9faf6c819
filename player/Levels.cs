// The host's scenes: builds each level in code with the objects that the scripts find, are
// attached to or are handed, and the inspector values they need. No Unity scene file is read.
using UnityEngine;

/// <summary>
/// Each builder runs inside Engine.Load after the previous level's root objects are swept, so every
/// scene is built fresh; the assets made in Register sit outside GameObject.live, so a load never
/// touches them.
/// </summary>
public static class Levels
{
    /// <summary>
    /// Register sets this once and every builder reads it, so it must be set before any level
    /// loads. The same flag goes to the cursor, hand and hammer scripts and to
    /// Gameplay.inputFromKeyboard.
    /// </summary>
    private static bool mouse;

    public static void Register(bool fromMouse)
    {
        mouse = fromMouse;
        // Engine.Load matches the pending name without regard to case, so LoadLevel("title") also
        // reaches TitleLevel.
        Engine.levels["Init"] = InitLevel;
        Engine.levels["Title"] = TitleLevel;
        Engine.levels["Gameplay"] = GameplayLevel;
        Engine.levels["GameOver"] = GameOverLevel;
        // Each snowflake template is a unit trigger box with a SnowflakeScript. Its Awake has
        // already run, but Resources.Add takes it out of the scene, so the template itself never
        // gets Start, Update or contacts; only the copies made by Instantiate do.
        foreach (string type in new[] { "0", "1", "2", "Junk" })
        {
            GameObject flake = Box(type, null, 0, 0, new Vector3(1, 1, 1), true);
            flake.AddComponent<SnowflakeScript>();
            Resources.Add("Snowflakes/" + type, flake);
        }
        // Each of these is a bare object named by the part after the first slash, so
        // "Particles/FogSystem" becomes "FogSystem".
        foreach (string path in new[] { "Snowflakes/0i", "Snowflakes/1i", "Snowflakes/2i", "Particles/Spark", "Particles/FogSystem", "Particles/Snow" })
            Resources.Add(path, new GameObject(path.Substring(path.IndexOf('/') + 1)));
        // A texture is named by the part after the last slash, so "GUI/Title/Title Screen" becomes
        // "Title Screen", the name that GUI.DrawTexture records.
        foreach (string path in new[] { "GUI/Title/Title Screen", "Hand/hand_icon_1", "Hand/hand_icon_2" })
            Resources.Add(path, new Texture2D(path.Substring(path.LastIndexOf('/') + 1)));
    }

    private static void InitLevel()
    {
        GameObject manager = new GameObject("_Manager");
        manager.AddComponent<Manager>();
        // The music sources are children of _Manager, so they share its fate. A load marks only
        // root objects, and a child counts as alive only while its parent is.
        Make("Music_MenuScore", manager.transform).AddComponent<AudioSource>();
        Make("Music_GameScore", manager.transform).AddComponent<AudioSource>();
        // Awake runs here during AddComponent, and Start runs in the same frame's Start pass,
        // after this builder returns.
        new GameObject("Init").AddComponent<Init>();
    }

    /// <summary>
    /// The cursor sits 7.5 in front of the camera, where a mouse pixel maps onto the same pixel.
    /// </summary>
    private static void TitleLevel()
    {
        GameObject camera = new GameObject("Main Camera");
        camera.AddComponent<Camera>();
        Title title = camera.AddComponent<Title>();
        // The buttons are 200 wide and 50 high. 412 + 200 / 2 = 512 puts each centre on the middle
        // of the 1024-pixel screen, and their tops step down by 70, which leaves 20-pixel gaps.
        title.rects = new[] { new Rect(412, 400, 200, 50), new Rect(412, 470, 200, 50), new Rect(412, 540, 200, 50), new Rect(412, 610, 200, 50) };
        title.instScreenImg = new Texture2D("Instructions");
        title.credScreenImg0 = new Texture2D("Credits");
        title.credScreenImg1 = new Texture2D("Sources");
        Make("Cursor", null, 0, 0, 7.5f).AddComponent<SelectorScript>().inputFromMouse = mouse;
        // The holders start on the tracker at (0, 17/15, 0).
        Tracker(0, 17 / 15f, "HandHolderL", "HandHolderR");
    }

    /// <summary>
    /// The left station's conveyor, receiver and trash lie where both the mouse and the tracked
    /// hand reach them; the hammer swings over the press pad on the right.
    /// </summary>
    private static void GameplayLevel()
    {
        // The camera and both stations are children of this root, so one mark at the next load
        // removes them all. Because Level sits at the origin, local and world coordinates agree
        // for its direct children.
        GameObject level = new GameObject("Level");
        Gameplay gameplay = level.AddComponent<Gameplay>();
        gameplay.fuelDecreaseSpeed = 1;
        gameplay.lowHeightLimit = -60;
        gameplay.moveRate = 0;
        gameplay.inputFromKeyboard = mouse;
        gameplay.gaugeImg = new Texture2D("Gauge");
        Transform l = level.transform;
        // The camera sits 10 behind the z = 0 plane that holds the stations and looks along +z.
        Make("Main Camera", l, -0.2f, 0, -10).AddComponent<Camera>();

        GameObject conveyer = Make("ConveyerRoot", l, -14, -16);
        // The spawn points are placed relative to ConveyerRoot, which puts them at (-16.5, -15.4)
        // and (-11.5, -16.6) in world space.
        conveyer.AddComponent<ConveyerScript>().spawnPoints = new[] { Make("SpawnPointL", conveyer.transform, -2.5f, 0.6f), Make("SpawnPointR", conveyer.transform, 2.5f, -0.6f) };
        // A unit flake touches this 0.2-wide box only when their centres are less than 0.1 + 0.5 =
        // 0.6 apart in x, so a flake at either spawn point, 2.5 away, is clear of it.
        Box("FlakeRemover", l, -14, -16, new Vector3(0.2f, 3, 2), false);
        // The receiver and the trash lie 2 to either side of the hand in x. Unit boxes overlap
        // only when their centres are less than 1 apart on every axis, so at the start the hand
        // touches neither.
        GameObject hand = Box("Hand", l, -14, -13.5f, new Vector3(1, 1, 1), true);
        // Without this Renderer, the renderer lookup on the hand gives null.
        hand.AddComponent<Renderer>();
        HandScript handScript = hand.AddComponent<HandScript>();
        handScript.inputFromMouse = mouse;
        handScript.handImg0 = new Texture2D("TimeWheel 0");
        handScript.handImg1 = new Texture2D("TimeWheel 1");
        handScript.handImg2 = new Texture2D("TimeWheel 2");
        Make("TimeWheel", l, -14, -12).AddComponent<Renderer>();
        Box("FlakeReceiver", l, -12, -13, new Vector3(1, 1, 1), true).AddComponent<FlakeReceiverScript>();
        // The trash is solid, but the hand is a trigger, so their contact still sends trigger
        // messages.
        Box("FlakeTrash", l, -16, -13, new Vector3(1, 1, 1), false);
        Make("ParticleSpawnPoint", l, -12, -12);

        // The hammer starts at y -2, equal to upperRotHeight. It overlaps the pad at y -7 only
        // while their centres are less than (1 + 0.5) / 2 = 0.75 apart in y and less than 1.5
        // apart in x.
        HammerScript hammer = Box("Hammer", l, 12, -2, new Vector3(1, 1, 1), false).AddComponent<HammerScript>();
        hammer.inputFromMouse = mouse;
        hammer.mouseSensitivity = 100;
        hammer.upperRotHeight = -2;
        hammer.lowerRotHeight = -6;
        GameObject pad = Box("Pad", l, 12, -7, new Vector3(2, 0.5f, 2), false);
        pad.AddComponent<CompressorScript>();
        pad.AddComponent<Animation>();
        Make("GearClockwise", l, 0, 2).AddComponent<GearTurn>().direction = GearTurn.Direction.clockwise;
        // This gear keeps whatever direction GearTurn gives by default.
        Make("GearCounterclockwise", l, 2, 2).AddComponent<GearTurn>();
        Make("Light_Conveyer", l).AddComponent<Light>();
        Make("Light_Hammer", l).AddComponent<Light>();

        Tracker(-0.2f, 0.5f, "HeadHolder", "HandHolderL", "HandHolderR");
        // The sound effects are roots outside Level, so the next load marks each one on its own.
        foreach (string sound in new[] { "SoundEffect_FuelAlarm", "SoundEffect_HammerHit", "SoundEffect_SnowflakeGot" })
            Make(sound).AddComponent<AudioSource>();
    }

    private static void GameOverLevel()
    {
        GameObject camera = new GameObject("Main Camera");
        camera.AddComponent<Camera>();
        GameOver gameOver = camera.AddComponent<GameOver>();
        gameOver.winImg = new Texture2D("You Win");
        gameOver.loseImg = new Texture2D("You Lose");
    }

    /// <summary>
    /// The body tracker's stand-in: the project's own test rig, an object moved by keys that the
    /// holders follow.
    /// </summary>
    private static void Tracker(float x, float y, params string[] holders)
    {
        // The tracker and every holder are roots that start at (x, y, 0). Each holder is handed
        // the tracker's transform rather than being its child.
        GameObject tracker = Make("Tracker", null, x, y);
        tracker.AddComponent<MoveThingTest>().speed = 0.5;
        foreach (string holder in holders)
            Make(holder, null, x, y).AddComponent<FollowThingTest>().target = tracker.transform;
    }

    /// <summary>
    /// The parent is set before the position. The parent setter keeps the new object at the world
    /// origin, and the position written afterwards is taken relative to the parent. For example,
    /// (-2.5, 0.6) under a root at (-14, -16) lands at (-16.5, -15.4). Writing the position first
    /// would fix that point in world space instead.
    /// </summary>
    private static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
    {
        var made = new GameObject(name);
        made.transform.parent = parent;
        made.transform.localPosition = new Vector3(x, y, z);
        return made;
    }

    /// <summary>
    /// Every box lies in the z = 0 plane, and size is the full extent on each axis rather than half
    /// of it.
    /// </summary>
    private static GameObject Box(string name, Transform parent, float x, float y, Vector3 size, bool trigger)
    {
        GameObject box = Make(name, parent, x, y);
        Collider collider = box.AddComponent<Collider>();
        collider.size = size;
        collider.isTrigger = trigger;
        return box;
    }
}
