// The host's part of the level scene (scene 2): in Unity the scene file holds these objects and
// their inspector fields; here they are built in code, with plain placeholders for the art. It
// also hands typed input in and loads the scene again when the scripts ask for scene 2.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;

/// <summary>
/// Load is the only way in: it fixes the menu choice, Build makes every object between
/// Engine.BeginLoad and Engine.EndLoad, and Step runs the first frame. After that the host drives
/// it through Run, which turns one command into input and frames and answers with Status. Status
/// empties the scene list and the Android call log, so each answer reports only what happened since
/// the previous one.
/// </summary>
public class Level
{
    /// <summary>
    /// The index is the enemy kind. EnemyPrefab derives its stats from it, the prefabs fill
    /// enemies_array in this order, and each BornPoint's rates give one entry per kind in this
    /// order.
    /// </summary>
    static readonly string[] EnemyKinds = { "Raptor", "Dilophosaurus", "Stegosaurus", "Ankylosaurus", "Pachycephalosaurus", "Allosaurus", "Carnotaurus", "Spinosaurus", "Tyrannosaurus" };
    /// <summary>
    /// Status also looks for a playing clip in this order and reports the first one it finds.
    /// </summary>
    static readonly string[] PlayerClips = { Player.ANIME_IDLE, Player.ANIME_WALK, Player.ANIME_RUN, Player.ANIME_ATTACK, Player.ANIME_HURT, Player.ANIME_DEATH, Player.ANIME_CIRCLE };

    public Player player;
    public UI ui;
    public Enemies enemies;
    public EasyJoystick stick;
    public AudioPlayer audio;
    /// <summary>
    /// Scenes asked for since the last Status, which clears it.
    /// </summary>
    readonly List<string> scenes = new List<string>();

    /// <summary>The menu's choice, then the scene and its first frame.</summary>
    public static Level Load(int mode, int level)
    {
        // These are set before Build, so the Awake calls in EndLoad and the Start calls in the
        // first Step already see this choice.
        MainUI.selected_mode = mode;
        MainUI.selected_level = level;
        Level lv = new Level();
        lv.Build();
        lv.Step();
        return lv;
    }

    void Build()
    {
        // Destroys every object from an earlier build, so a reload of scene 2 starts empty instead
        // of stacking a second level on the first.
        Engine.BeginLoad();

        GameObject agent = Obj("Agent", null);
        agent.AddComponent<Agent>().agent = agent;
        audio = agent.AddComponent<AudioPlayer>();
        audio.sounds = Sets("sound", 34);
        audio.musics = Sets("music", 4);
        // Only sound sets 27 and 28 are marked to loop, and music set 0 is marked to play on
        // awake; the next line makes every music set loop.
        audio.sounds[27].loop = audio.sounds[28].loop = audio.musics[0].playOnAwake = true;
        audio.musics.ForEach(m => m.loop = true);

        // The box is 400 by 400 and 1 thick, centred at y -0.5, so its top face lies at y 0.
        Box(Obj("Ground", null, 0, -0.5f, 0), 400, 1, 400);
        GameObject rock = Obj("Rock", null, -30, 1, 40);
        // On layer 9, the rock spans x -45..-15, y -1..3 and z 38..42 around its centre at (-30,
        // 1, 40).
        rock.layer = 9;
        Box(rock, 30, 4, 4);

        GameObject p = Obj("Player", null);
        player = p.AddComponent<Player>();
        player.walkAnimationSpeed = new Vector2(0.8f, 1f);
        player.runAnimationSpeed = new Vector2(1f, 0.5f);
        Clips(p, PlayerClips);
        // A 2-unit trigger box one unit up and one ahead of the player's origin; as a child it
        // moves with the player.
        GameObject probe = Obj("CheckResile", p.transform, 0, 1, 1);
        probe.AddComponent<CheckResile>();
        Box(probe, 2, 2, 2, true);

        GameObject cam = Obj("Main Camera", null, 0, 5, -10);
        // The tag lets Camera.main find this camera and not the untagged UI camera made in
        // BuildUI.
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>().farClipPlane = 60;
        cam.AddComponent<SmoothFollow>().target = p.transform;
        ScreenPoint point = cam.AddComponent<ScreenPoint>();
        point.player = p.transform;
        point.ball = Obj("Ball", null).transform;

        enemies = Obj("Enemies", null).AddComponent<Enemies>();
        for (int i = 0; i < EnemyKinds.Length; i++) enemies.enemies_array[i] = EnemyPrefab(i);
        // After name, x, z, range and maxCount come the enemiesRate entries, one per kind.
        // BornPoint1 gives 1 to all nine kinds, and BornPoint2 gives nonzero values to kinds 0-5
        // only. BornPoint3, at (20, 0, -20) with range 8 and maxCount 2, gives 3 to kinds 0 and 1
        // only.
        Born("BornPoint1", 0, 100, 10, 3, 1, 1, 1, 1, 1, 1, 1, 1, 1);
        Born("BornPoint2", -100, 0, 10, 3, 2, 2, 2, 1, 1, 1, 0, 0, 0);
        Born("BornPoint3", 20, -20, 8, 2, 3, 3, 0, 0, 0, 0, 0, 0, 0);

        Animals animals = Obj("Animals", null).AddComponent<Animals>();
        for (int i = 0; i < animals.animals_array.Length; i++)
        {
            GameObject a = Engine.Prefab(Obj("Animal" + (i + 1), null));
            a.AddComponent<Animal>();
            Clips(a, Animal.ANIME_IDLE, Animal.ANIME_WALK, Animal.ANIME_RUN);
            animals.animals_array[i] = a;
        }

        // The joystick sits under EasyTouch. Joystick shares its object because its Start fetches
        // the EasyJoystick with GetComponent.
        GameObject joystick = Obj("EasyJoystick_L", Obj("EasyTouch", null).transform);
        stick = joystick.AddComponent<EasyJoystick>();
        joystick.AddComponent<Joystick>();

        // The UI is built before EndLoad, so its Awake runs with every field already set.
        ui = BuildUI(joystick, cam);
        Engine.EndLoad();
    }

    UI BuildUI(GameObject joystick, GameObject cam)
    {
        // The name "UI Root" is where the Android stub posts its messages. Status measures panel
        // heights from this origin, which sits 1000 up.
        GameObject root = Obj("UI Root", null, 0, 1000, 0);
        UI u = root.AddComponent<UI>();
        u.player = player;
        u.easy_joystick_l = joystick;
        Obj("Camera", root.transform).AddComponent<Camera>();

        u.game_ui = Obj("GameUI", root.transform);
        u.attack_btn = Button("AttackBtn", u.game_ui);
        u.camera_btn = Button("CameraBtn", u.game_ui);
        u.pause_btn = Button("PauseBtn", u.game_ui);
        u.hp_bar = Obj("HpBar", u.game_ui.transform).AddComponent<UISlider>();
        u.meat_txt = Obj("MeatTxt", u.game_ui.transform).AddComponent<UILabel>();
        u.debug_txt = Obj("DebugTxt", u.game_ui.transform).AddComponent<UILabel>();

        // PauseUI and GameOverUI start active but 430 above the root, which Status counts as off
        // screen; the other panels start inactive.
        u.black_bg = Panel("BlackBG", root, 0, false);
        u.pause_ui = Panel("PauseUI", root, 430, true, "ResumeBtn", "MainBtn", "ReplayBtn");
        u.tips_ui = Panel("TipsUI", root, 430, false, "ContinueBtn");
        // Nine children, Level1 to Level9, one per adventure level. They have no collider, so
        // Status lists any that are active.
        for (int i = 1; i <= 9; i++) Obj("Level" + i, u.tips_ui.transform);
        u.gift_ui = Panel("GiftUI", root, 0, false, "LingquBtn", "CancelBtn");
        u.game_over_ui = Panel("GameOverUI", root, 430, true, "UpgradesBtn", "ReplayBtn", "MainBtn");
        u.game_over = Panel("GameOver", u.game_over_ui, 0, false);
        u.adventrue_complete = Panel("AdventrueComplete", u.game_over_ui, 0, false, "NextLevelBtn");
        u.adventrue_failed = Panel("AdventrueFailed", u.game_over_ui, 0, false);
        u.you_win = Panel("YouWin", u.game_over_ui, 0, false);
        u.you_lost = Panel("YouLost", u.game_over_ui, 0, false);

        u.rain = Obj("Rain", null);
        u.rain.SetActive(false);
        u.sunlight = Obj("Sun", null).AddComponent<Light>();
        u.sky = cam.AddComponent<Skybox>();
        u.sky_boxes = Enumerable.Range(0, 4).Select(i => new Material { name = "Sky" + i }).ToArray();
        return u;
    }

    GameObject EnemyPrefab(int kind)
    {
        GameObject e = Engine.Prefab(Obj(EnemyKinds[kind], null));
        e.layer = 10;
        Enemy enemy = e.AddComponent<Enemy>();
        // Stats grow with kind. Raptor (0) gets hp 30, power 4, meat 10 and speed 5; Tyrannosaurus
        // (8) gets hp 150, power 12, meat 50 and speed 9.
        enemy.full_hp = 30 + 15 * kind;
        enemy.power = 4 + kind;
        enemy.meat = 10 + 5 * kind;
        enemy.speed = 5 + 0.5f * kind;
        e.AddComponent<NJGMapItem>();
        Clips(e, Player.ANIME_IDLE, Player.ANIME_RUN, Player.ANIME_ATTACK);
        Transform probes = Obj("Probes", e.transform).transform;
        // Three 1-unit trigger probes ahead of the enemy, at local (0, 1, 3), (1.5, 1, 2.5) and
        // (-1.5, 1, 2.5).
        foreach (var (name, x, z) in new[] { ("Point1", 0f, 3f), ("Point2", 1.5f, 2.5f), ("Point3", -1.5f, 2.5f) })
        {
            GameObject pt = Obj(name, probes, x, 1, z);
            pt.AddComponent<CheckPoint>();
            Box(pt, 1, 1, 1, true);
        }
        return e;
    }

    static void Born(string name, float x, float z, float range, int maxCount, params int[] rates)
    {
        BornPoint b = Obj(name, null, x, 0, z).AddComponent<BornPoint>();
        b.range = range;
        b.maxCount = maxCount;
        b.enemiesRate = rates;
    }

    static GameObject Obj(string name, Transform parent, float x = 0, float y = 0, float z = 0)
    {
        GameObject g = new GameObject(name);
        // The parent is set before localPosition, so x, y and z are taken relative to the parent;
        // with a null parent they are world coordinates.
        g.transform.parent = parent;
        g.transform.localPosition = new Vector3(x, y, z);
        return g;
    }

    static void Box(GameObject g, float x, float y, float z, bool trigger = false)
    {
        BoxCollider box = g.AddComponent<BoxCollider>();
        box.size = new Vector3(x, y, z);
        // The box is solid by default; only the player's and enemies' probes pass true.
        box.isTrigger = trigger;
    }

    static GameObject Button(string name, GameObject parent)
    {
        GameObject b = Obj(name, parent.transform);
        Box(b, 1, 1, 1);
        return b;
    }

    static GameObject Panel(string name, GameObject parent, float y, bool active, params string[] buttons)
    {
        GameObject panel = Obj(name, parent.transform, 0, y, 0);
        panel.SetActive(active);
        foreach (string b in buttons) Button(b, panel);
        return panel;
    }

    static void Clips(GameObject g, params string[] names)
    {
        Animation anim = g.AddComponent<Animation>();
        // Every clip lasts 0.8 s. A clip loops only when its name is exactly Idle, Walk or Run;
        // any other name plays once.
        foreach (string n in names)
            anim.AddClip(new AnimationClip { name = n, length = 0.8f, wrapMode = n == "Idle" || n == "Walk" || n == "Run" ? WrapMode.Loop : WrapMode.Once }, n);
    }

    static List<AudioPlayer.AudioSet> Sets(string prefix, int count) =>
        Enumerable.Range(0, count).Select(i => new AudioPlayer.AudioSet { clip = new AudioClip { name = prefix + i } }).ToList();

    /// <summary>One frame; scene 2 asked for is built again, other scenes are only reported.</summary>
    public void Step()
    {
        Engine.Step();
        // Requests are copied and cleared before any rebuild, so a scene asked for during Build's
        // Awake calls stays queued for the next Step. A rebuild runs no frame of its own, and each
        // "2" rebuilds again.
        string[] asked = Application.requests.ToArray();
        Application.requests.Clear();
        foreach (string scene in asked)
        {
            scenes.Add(scene == "2" ? "2 reloaded" : scene + " (not in this code)");
            if (scene == "2") Build();
        }
    }

    public void Wait(float seconds)
    {
        // The 0.001 slack stops a frame sum that falls a hair short from adding an extra frame, so
        // wait 1 at 60 frames per second runs 60 frames; wait 0 runs none.
        for (float end = Time.unscaledTime + seconds - 0.001f; Time.unscaledTime < end;) Step();
    }

    /// <summary>NGUI's click: it reaches UI.ButtonLogic only while the button is active and its collider enabled.</summary>
    public bool Click(string name)
    {
        // The search goes from the root, parent before children, and the first match wins. This
        // matters for names made twice, such as ReplayBtn and MainBtn.
        GameObject button = Tree(ui.transform).Select(t => t.gameObject)
            .FirstOrDefault(g => g.name == name && g.activeInHierarchy && g.GetComponent<BoxCollider>()?.enabled == true);
        if (button == null) return false;
        ui.ButtonLogic(button);
        Step();
        return true;
    }

    /// <summary>Runs one typed command and gives the state after it, or what was wrong.</summary>
    public string Run(string line)
    {
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        float x = 0, y = 0;
        // two holds only for exactly three words whose last two parse as numbers, which then land
        // in x and y.
        bool two = w.Length == 3 && Number(w[1], out x) && Number(w[2], out y);
        switch (w.Length > 0 ? w[0] : "")
        {
            case "stick" when two:
                // Each axis is clamped, so stick 2 -0.5 sets (1, -0.5). The tilt stays set in
                // later frames until the next stick command.
                stick.JoystickAxis = new Vector2(Mathf.Clamp(x, -1, 1), Mathf.Clamp(y, -1, 1));
                Step();
                break;
            case "tap" when two:
                // The touch lasts one frame, because Engine.Step clears touched after LateUpdate.
                Input.mousePosition = new Vector3(x, y, 0);
                Input.touched = true;
                Step();
                break;
            // Case is ignored. The letter test turns away numbers, which Enum.TryParse would
            // accept as integer values, and IsDefined keeps only values that KeyCode declares.
            case "key" when w.Length == 2 && char.IsLetter(w[1][0]) && Enum.TryParse(w[1], true, out KeyCode key) && Enum.IsDefined(key):
                Input.down.Add(key);
                Step();
                break;
            case "click" when w.Length == 2:
                if (!Click(w[1])) return "not clickable now: " + w[1];
                break;
            case "wait" when w.Length == 2 && Number(w[1], out x) && x >= 0:
                Wait(x);
                break;
            default:
                return "bad command: " + line + " (stick X Y, key NAME, tap X Y, click BUTTON, wait SECONDS)";
        }
        return Status();
    }

    /// <summary>
    /// Invariant culture makes 0.5 read the same on any locale. Float allows a sign, a decimal
    /// point and an exponent such as 1e-1.
    /// </summary>
    static bool Number(string s, out float f) => float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out f);

    /// <summary>
    /// Pre-order: the transform first, then each child's subtree in turn.
    /// </summary>
    static IEnumerable<Transform> Tree(Transform t) => new[] { t }.Concat(t.Cast<Transform>().SelectMany(Tree));

    /// <summary>One line: time, the player, the enemies, meat, panels, audio, scenes and Android calls.</summary>
    public string Status()
    {
        Transform pt = player.transform;
        StringBuilder s = new StringBuilder($"t={Time.unscaledTime:F2} scale={Time.timeScale:0.##}");
        s.Append($" | player {pt.position} heading={pt.eulerAngles.y:F0} hp={player.cur_health_point:F1} anim={PlayerClips.FirstOrDefault(player.GetComponent<Animation>().IsPlaying) ?? "-"}");
        s.Append(" | enemies");
        foreach (Transform e in enemies.transform)
            s.Append($" {e.name} hp={e.GetComponent<Enemy>().cur_hp} map={e.GetComponent<NJGMapItem>().type} d={Vector3.Distance(e.position, pt.position):F1};");
        s.Append($" | meat {ui.meat_txt.text} (total {MainUI.total_meat_num})");
        // A panel is shown while it is active and below the top of the screen, 430 above the root.
        var shown = ui.transform.Cast<Transform>().Where(t => t.name != "GameUI" && t.name != "Camera")
            .SelectMany(t => t.Cast<Transform>().Where(c => c.GetComponent<BoxCollider>() == null).Prepend(t)).Select(t => (t, y: t.position.y - ui.transform.position.y)).Where(p => p.t.gameObject.activeInHierarchy && p.y < 430)
            .Select(p => p.y < 0.5f ? p.t.name : $"{p.t.name}@{p.y:F0}");
        // Only root children other than GameUI and Camera count, each followed by its
        // collider-less children. A panel within 0.5 of the root's height prints bare; any other
        // prints as name@height, e.g. PauseUI@215.
        s.Append(" | panels " + string.Join(",", shown));
        s.Append(" | audio " + string.Join(",", Tree(audio.transform).Where(t => t.GetComponent<AudioSource>()?.isPlaying == true).Select(t => t.name)));
        s.Append(" | scenes " + string.Join(",", scenes));
        s.Append(" | android " + string.Join(",", AndroidActivity.calls));
        // Clearing these after the report means the next Status shows only scenes and Android
        // calls since this one.
        scenes.Clear();
        AndroidActivity.calls.Clear();
        return s.ToString();
    }
}
