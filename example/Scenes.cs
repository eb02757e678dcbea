// The two scenes, built from the project's classes in code as the engine would load them from the
// scene files. Materials and clips are blank placeholders with names.
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Builds each scene in code when SceneManager loads it by name.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Layer numbers. The controller gets masks built from them: 1 &lt;&lt; 8 is 256 and 1 &lt;&lt;
    /// 9 is 512.
    /// </summary>
    const int TroopLayer = 8, GroundLayer = 9;
    // The panels that the view lists while they are active.
    public static readonly List<GameObject> panels = new List<GameObject>();
    // An asset, so both scenes share it.
    public static readonly AudioMixer mixer = new AudioMixer { name = "Mixer" };

    public static void Register()
    {
        // The keys are the names passed to LoadScene: "StartScreen" at the start, and "Game" from
        // the play button.
        SceneManager.scenes["StartScreen"] = BuildStartScreen;
        SceneManager.scenes["Game"] = BuildGame;
    }

    static void BuildStartScreen()
    {
        // Each build starts a fresh list, so the view shows only the loaded scene's panels.
        panels.Clear();
        GameObject canvas = Make("Menu Canvas", null);
        canvas.AddComponent<Canvas>();
        AudioControls clicks = Clicks();
        StartScreen screen = Make("StartScreen", null).AddComponent<StartScreen>();
        GameObject main = Panel("Main", canvas.transform), options = Options(canvas.transform, clicks), loading = Panel("Loading", canvas.transform);
        screen.main = main;
        screen.menus = new[] { main, options, loading };
        screen.loadBar = Make("load bar", loading.transform).AddComponent<Slider>();
        // The loading panel is made the menu before StartGame is called.
        Button("play", main.transform, () => { clicks.PlaySound(1); screen.SetMenu(loading); screen.StartGame("Game"); });
        Button("options", main.transform, () => { clicks.PlaySound(1); screen.SetMenu(options); });
        Button("quit", main.transform, () => { clicks.PlaySound(0); screen.QuitGame(); });
        Button("back", options.transform, () => { clicks.PlaySound(0); screen.SetMenu(main); });
    }

    static void BuildGame()
    {
        panels.Clear();
        GameObject player = Make("Player", null, new Vector3(0, 10, 0));
        // Camera.main looks for this tag.
        player.tag = "MainCamera";
        // Looks straight down. Right is (1, 0, 0) and up is (0, 0, 1), so the pointer's x and y
        // are world x and z.
        player.transform.rotation = Quaternion.Euler(90, 0, 0);
        player.AddComponent<Camera>();
        PlayerController controller = player.AddComponent<PlayerController>();
        controller.troopLayer = 1 << TroopLayer;
        controller.movLayer = 1 << GroundLayer;
        controller.mainAudio = Source(player, Clip("World Music", 120f));
        controller.menuAudio = Source(Make("Menu Audio", player.transform), Clip("Menu Music", 60f));
        // The world music plays on awake.
        controller.mainAudio.Play();
        GameObject hud = Panel("HUD", null);
        controller.counterNotepad = Text("notepads", hud.transform, "0");
        controller.counterPencil = Text("pencils", hud.transform, "0");

        GameObject ground = Make("Ground", null);
        ground.layer = GroundLayer;
        BoxCollider floor = ground.AddComponent<BoxCollider>();
        // A 600 by 600 slab whose top face lies at y 0, where the troops are placed.
        floor.center = new Vector3(0, -0.5f, 0);
        floor.size = new Vector3(600, 1, 600);

        Material playerIdle = Mat("Player Idle"), gingerbread = Mat("Gingerbread"), enemyIdle = Mat("Enemy Idle");
        GameObject prefabs = Make("Prefabs", null);
        // Inactive, so the troop templates under it are not found by FindObjectsOfType or Find and
        // are not listed as troops.
        prefabs.SetActive(false);
        // The view lists the children of this object as the troops.
        Transform troops = Make("Troops", null).transform;
        Troop(troops, "Ada", Allegiance.Player, false, playerIdle, new Vector3(-12, 0, -6));
        Troop(troops, "Bo", Allegiance.Player, false, playerIdle, new Vector3(-6, 0, -6));
        Troop(troops, "Cy", Allegiance.Player, true, playerIdle, new Vector3(-9, 0, -10));
        Troop(troops, "Grim", Allegiance.Enemy1, false, enemyIdle, new Vector3(25, 0, 20));
        Troop(troops, "Vex", Allegiance.Enemy1, true, enemyIdle, new Vector3(32, 0, 20));
        Point("Notepad Point", PointMaterial.Notepad, new Vector3(-10, 0, 12), controller);
        Point("Pencil Point", PointMaterial.Pencil, new Vector3(10, 0, -14), controller);
        Transform spawn = Make("Friendly Spawn", null, new Vector3(-15, 0, -18)).transform;
        spawn.gameObject.AddComponent<SpawnPoint>();
        Transform enemySpawn = Make("Enemy Spawn", null, new Vector3(30, 0, 28)).transform;

        GameObject menu = Make("Menu Canvas", null);
        menu.AddComponent<Canvas>();
        AudioControls clicks = Clicks();
        GameObject pause = Panel("Pause", menu.transform), inventory = Panel("Inventory", menu.transform), options = Options(menu.transform, clicks);
        CraftSystem craft = Make("CraftSystem", null).AddComponent<CraftSystem>();
        craft.player = controller;
        craft.spawn = spawn;
        craft.enemySpawn = enemySpawn;
        // The templates sit at the origin. Each copy is placed at the parent given to Instantiate.
        craft.troop = Troop(prefabs.transform, "Sword Troop", Allegiance.Player, false, playerIdle, Vector3.zero);
        craft.spearTroop = Troop(prefabs.transform, "Spear Troop", Allegiance.Player, true, playerIdle, Vector3.zero);
        craft.gingie = Troop(prefabs.transform, "Gingerbread Sword Troop", Allegiance.Player, false, gingerbread, Vector3.zero);
        craft.gingieSpear = Troop(prefabs.transform, "Gingerbread Spear Troop", Allegiance.Player, true, gingerbread, Vector3.zero);
        craft.enemyTroop = Troop(prefabs.transform, "Enemy Sword Troop", Allegiance.Enemy1, false, enemyIdle, Vector3.zero);
        craft.enemySpear = Troop(prefabs.transform, "Enemy Spear Troop", Allegiance.Enemy1, true, enemyIdle, Vector3.zero);
        craft.troopButton = Button("craft", inventory.transform, () => { clicks.PlaySound(1); craft.CraftTroop(); });
        craft.spearButton = Button("spear", inventory.transform, () => { clicks.PlaySound(1); craft.SpearTroop(); });
        craft.noteText = Text("notepads held", inventory.transform);
        craft.pencilText = Text("pencils held", inventory.transform);
        craft.troopNoteText = Text("troop notepads", inventory.transform);
        craft.spearNoteText = Text("spear notepads", inventory.transform);
        craft.spearPencText = Text("spear pencils", inventory.transform);
        craft.infoText = Text("info", inventory.transform, "Choose a name for your troop");
        craft.troopName = Make("troop name", inventory.transform).AddComponent<TMP_InputField>();
        craft.villains = new[] { "Big Bad Wolf", "Wicked Witch", "Captain Hook", "Evil Queen" };

        GameMenu game = Make("GameMenu", null).AddComponent<GameMenu>();
        game.startScreen = new Object { name = "StartScreen" };
        game.menuCanvas = menu;
        game.pauseMenu = pause;
        game.inventory = inventory;
        game.options = options;
        game.cSystem = craft;
        game.mainAudio = controller.mainAudio;
        game.menuAudio = controller.menuAudio;
        // The craft sound plays when leaving the inventory.
        System.Action leave = () => clicks.PlaySound(inventory.activeSelf ? 3 : 1);
        // leave must run before the menu change, because it reads whether the inventory is still
        // open.
        Button("pause", menu.transform, () => { leave(); game.SetMenu(); });
        Button("inventory", menu.transform, () => { clicks.PlaySound(1); game.SetInventory(); });
        Button("options", menu.transform, () => { leave(); game.SetOptions(); });
        Button("resume", menu.transform, () => { leave(); game.ResumeGame(); });
        Button("mainmenu", pause.transform, () => { clicks.PlaySound(1); game.MainMenu(); });
        Button("quit", pause.transform, () => { clicks.PlaySound(0); game.QuitGame(); });
        // The game menu starts hidden.
        menu.SetActive(false);

        GameObject tutorial = Panel("Tutorial", null);
        TutorialScript script = Make("TutorialScript", null).AddComponent<TutorialScript>();
        script.gMenu = game;
        script.player = controller;
        script.hud = hud;
        script.source = Source(script.gameObject, Clip("Tutorial Music", 60f));
        script.tutorial = tutorial;
        script.tutorialScreens = new[]
        {
            Screen("Welcome", tutorial.transform, "Left click a troop to select it, right click the ground to move it."),
            Screen("Capture", tutorial.transform, "Hold a point alone to capture it; it gives notepads or pencils."),
            Screen("Craft", tutorial.transform, "Open the inventory to craft named troops. Right click an enemy to attack.")
        };
        // Waypoints are built from last to first so each can point at the next: 3 gets null, 2
        // gets 3 and 1 gets 2. Only Waypoint 1 starts active.
        GameObject next = null;
        Vector3[] waypoints = { new Vector3(-9, 0, 0), new Vector3(0, 0, -4), new Vector3(-4, 0, -16) };
        for (int i = waypoints.Length; i >= 1; i--)
        {
            GameObject point = Make("Waypoint " + i, null, waypoints[i - 1]);
            SphereCollider area = point.AddComponent<SphereCollider>();
            area.isTrigger = true;
            area.radius = 1.5f;
            TutorialPoint waypoint = point.AddComponent<TutorialPoint>();
            waypoint.text = Text("Waypoint " + i + " text", point.transform, "Move a troop here").gameObject;
            waypoint.nextPoint = next;
            waypoint.audioSource = Source(point, Clip("Waypoint", 0.5f));
            point.SetActive(i == 1);
            next = point;
        }
    }

    // A whole troop: the AI and its parts, a model with its animation events, a health bar.
    static GameObject Troop(Transform parent, string name, Allegiance side, bool spear, Material idle, Vector3 at)
    {
        // at is a world position. For the templates it is the origin.
        GameObject troop = Make(name, parent, at);
        troop.tag = "Troop";
        troop.layer = TroopLayer;
        AI ai = troop.AddComponent<AI>();
        DamageSystem damage = troop.AddComponent<DamageSystem>();
        troop.AddComponent<NavMeshAgent>();
        BoxCollider body = troop.AddComponent<BoxCollider>();
        body.center = new Vector3(0, 1, 0);
        body.size = new Vector3(1, 2, 1);
        troop.AddComponent<Rigidbody>();
        troop.AddComponent<MeshRenderer>().material = idle;
        GameObject model = Make("Model", troop.transform);
        Animator animator = model.AddComponent<Animator>();
        animator.events["Attack"] = new[] { "Attack", "PlayFight" };
        animator.events["Death"] = new[] { "UnchildPen", "PlayDeath", "SpawnCorpse" };
        model.AddComponent<AnimFunctions>();
        AnimAudio sounds = model.AddComponent<AnimAudio>();
        // The troop's own source, without a clip, used for the model's sounds.
        sounds.source = Source(troop, null);
        sounds.engageSounds = new[] { Clip("Battle Cry", 0.5f) };
        sounds.fightSounds = new[] { Clip("Swing", 0.3f), Clip("Clash", 0.3f) };
        sounds.deathSounds = new[] { Clip("Death Cry", 1f) };
        model.AddComponent<SkinnedMeshRenderer>().material = idle;
        // Only spear troops get a Spear object with a Weapon under the model.
        if (spear)
            Make("Weapon", Make("Spear", model.transform).transform);
        // The health display hangs 2.5 above the troop, for example at (-12, 2.5, -6) for Ada.
        GameObject health = Make("Health", troop.transform, at + new Vector3(0, 2.5f, 0));
        ai.healthCanvas = health.AddComponent<Canvas>();
        ai.healthBar = Make("Bar", health.transform).AddComponent<Image>();
        ai.troopName = Text("Name", health.transform);
        ai.healthText = Text("Health", health.transform);
        ai.indicator = Make("Indicator", troop.transform);
        ai.allegiance = side;
        ai.idleMat = idle;
        // Fresh materials for each troop, named for the view.
        ai.selectedMat = Mat("Selected");
        ai.engagedMat = Mat("Engaged");
        // Spear and sword troops differ in these six values and in the Spear object.
        damage.attackSpeed = spear ? 1.5f : 1f;
        damage.attackRange = spear ? 2.5f : 1.5f;
        damage.lowestHit = spear ? 8 : 5;
        damage.splitHit = spear ? 14 : 10;
        damage.highestHit = spear ? 20 : 15;
        damage.critChance = spear ? 0.1f : 0.2f;
        // Only troops not on the player's side get EnemyMovement and a trigger sphere beside their
        // solid box.
        if (side != Allegiance.Player)
        {
            EnemyMovement movement = troop.AddComponent<EnemyMovement>();
            movement.moveRange = 4f;
            movement.detectionRad = 6f;
            movement.attackChance = 0.5f;
            movement.moveChance = 0.02f;
            movement.defenceChance = 0.5f;
            troop.AddComponent<SphereCollider>().isTrigger = true;
        }
        return troop;
    }

    static void Point(string name, PointMaterial material, Vector3 at, PlayerController player)
    {
        GameObject point = Make(name, null, at);
        point.tag = "ItemPoint";
        point.AddComponent<SphereCollider>().isTrigger = true;
        // One Material object serves both as the starting material and as freeMat.
        Material free = Mat("Free");
        point.AddComponent<MeshRenderer>().material = free;
        point.AddComponent<Animator>();
        ItemPoint item = point.AddComponent<ItemPoint>();
        // Points start owned by no side.
        item.curSide = Allegiance.Null;
        item.conquerTime = 3f;
        item.holdProximity = 3f;
        item.itemTimer = 2f;
        item.pMaterial = material;
        item.audioSource = Source(point, Clip("Capture", 1f));
        item.freeMat = free;
        item.playerMat = Mat("Player Owned");
        item.enemyOneMat = Mat("Enemy One Owned");
        item.enemyTwoMat = Mat("Enemy Two Owned");
        item.playerParticles = Make("Player Particles", point.transform);
        item.enemyParticles = Make("Enemy Particles", point.transform);
        item.player = player;
    }

    // The options panel: the three volume sliders on the mixer.
    static GameObject Options(Transform parent, AudioControls clicks)
    {
        GameObject options = Panel("Options", parent);
        VolumeControls volume = options.AddComponent<VolumeControls>();
        volume.mixer = mixer;
        // Each change sets the volume first, then plays the slider click.
        Slider("main", options.transform, v => { volume.SetMainVol(v); clicks.PlaySound(2); });
        Slider("effects", options.transform, v => { volume.SetSfVol(v); clicks.PlaySound(2); });
        Slider("music", options.transform, v => { volume.SetMusicVol(v); clicks.PlaySound(2); });
        return options;
    }

    static AudioControls Clicks()
    {
        GameObject g = Make("AudioControls", null);
        AudioControls clicks = g.AddComponent<AudioControls>();
        clicks.audioSource = Source(g, null);
        clicks.eraserSound = Clip("Eraser", 0.3f);
        clicks.pencilSound = Clip("Pencil", 0.3f);
        clicks.sliderSound = Clip("Slider", 0.2f);
        clicks.craftSound = Clip("Craft", 0.4f);
        return clicks;
    }

    static GameObject Make(string name, Transform parent, Vector3? at = null)
    {
        GameObject g = new GameObject(name);
        // Without a given position an object starts at its parent's position, or at the origin
        // when it has no parent. A given position is in world space.
        g.transform.position = at ?? (parent ? parent.position : Vector3.zero);
        g.transform.parent = parent;
        return g;
    }

    static GameObject Panel(string name, Transform parent)
    {
        GameObject panel = Make(name, parent);
        panel.AddComponent<Canvas>();
        // Every panel, nested screens included, joins the list that the view shows.
        panels.Add(panel);
        return panel;
    }

    static GameObject Screen(string name, Transform parent, string text)
    {
        GameObject screen = Panel(name, parent);
        Text(name + " text", screen.transform, text);
        return screen;
    }

    static TextMeshProUGUI Text(string name, Transform parent, string text = "")
    {
        TextMeshProUGUI t = Make(name, parent).AddComponent<TextMeshProUGUI>();
        t.text = text;
        return t;
    }

    static Button Button(string name, Transform parent, System.Action click)
    {
        Button button = Make(name, parent).AddComponent<Button>();
        button.onClick = click;
        return button;
    }

    static void Slider(string name, Transform parent, System.Action<float> change)
    {
        Slider slider = Make(name, parent).AddComponent<Slider>();
        // The value is set before the handler is attached, so the start value of 1 is not passed
        // to it.
        slider.value = 1f;
        slider.onValueChanged = change;
    }

    static AudioSource Source(GameObject g, AudioClip clip)
    {
        AudioSource source = g.AddComponent<AudioSource>();
        source.clip = clip;
        return source;
    }

    /// <summary>
    /// Each call makes a new object, even for equal names.
    /// </summary>
    static Material Mat(string name) => new Material { name = name };
    static AudioClip Clip(string name, float length) => new AudioClip { name = name, length = length };
}
