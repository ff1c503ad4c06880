using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>The start: builds each scene as its scene file would, and runs the typed commands.</summary>
public static class Program
{
    public static void Main()
    {
        // Scene 0 builds only the main menu.
        Load(0);
        string line;
        // The loop ends when ReadLine returns null at the end of input, or once Application.Quit
        // has raised the flag.
        while (!Application.quit && (line = Console.ReadLine()) != null)
            Run(line);
    }

    public static void Load(int scene)
    {
        // Engine.Load calls this delegate, so it must be set before LoadScene, or that call would
        // throw on a null delegate.
        Engine.buildScene = Build;
        SceneManager.LoadScene(scene);
    }

    /// <summary>Runs one command; each but wait runs one frame after it.</summary>
    public static void Run(string line)
    {
        // Repeated spaces give no empty words. A blank line gives no words at all, so
        // FirstOrDefault yields null and the default case reports it.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Matches by exact current name among all objects, hidden ones too, taking the first. The
        // length check keeps one-word commands from indexing past the end.
        GameObject target = Engine.objects.FirstOrDefault(o => words.Length > 1 && o.name == words[1]);
        // FindObjectOfType only sees active objects, so this is null in scene 0, which has no
        // Player.
        Player player = UnityEngine.Object.FindObjectOfType<Player>();
        try
        {
            switch (words.FirstOrDefault())
            {
                case "wait":
                    // Steps frames while the summed time stays below the argument, rereading it
                    // each pass. For example, wait 0.1 runs about five frames of 0.02, and float
                    // rounding in the sum can add one. Return skips the extra frame the other
                    // commands get.
                    for (float t = 0; t < float.Parse(words[1]); t += Engine.frame)
                        Engine.Frame();
                    return;
                case "press":
                    // The name stays set for the next Frame only, which clears it at its end.
                    // Player.Update reads it there.
                    Input.down = words[1];
                    break;
                case "mouse":
                    // Mouse deltas also last one frame. For example, mouse 1 0 turns yaw by
                    // sensitivity × 0.02 once.
                    Input.mouseX = float.Parse(words[1]);
                    Input.mouseY = float.Parse(words[2]);
                    break;
                // With an unknown target or no player, the guard fails and the default case prints
                // the error.
                case "look" when target != null && player != null:
                    Vector3 d = target.transform.position - player.transform.position;
                    // Pitch is negated because the stub's Transform.forward has y = -sin(pitch).
                    // For example, d = (0, 1, 1) gives pitch -45°, which faces up, and d = (2.5,
                    // 0, 0) gives yaw 90°.
                    double pitch = -Math.Atan2(d.y, Math.Sqrt(d.x * d.x + d.z * d.z)), yaw = Math.Atan2(d.x, d.z);
                    player.transform.eulerAngles = new Vector3((float)(pitch * 180 / Math.PI), (float)(yaw * 180 / Math.PI), 0);
                    break;
                case "enter" when target != null:
                    // ToList copies the behaviours, so a handler that adds or destroys components
                    // does not break the loop. The argument is null when no player exists.
                    foreach (MonoBehaviour b in target.components.OfType<MonoBehaviour>().ToList())
                        b.Call("OnTriggerEnter", player?.GetComponent<Collider>());
                    break;
                case "call" when target != null:
                    // First throws when no component has a public method of that name. The catch
                    // below reports it.
                    Component c = target.components.First(c => c.GetType().GetMethod(words[2]) != null);
                    MethodInfo m = c.GetType().GetMethod(words[2]);
                    // Each argument word is converted to its parameter's type. For example,
                    // SetResolution 2 gets int 2 and SetFullscreen false gets bool false. Too few
                    // words throw, and extra words are ignored.
                    m.Invoke(c, m.GetParameters().Select((p, i) => Convert.ChangeType(words[3 + i], p.ParameterType)).ToArray());
                    break;
                default:
                    Console.WriteLine("No such command or object: " + line);
                    return;
            }
            // The frame is where Update reads a pressed key or mouse delta, so without it press
            // and mouse would do nothing.
            Engine.Frame();
        }
        catch (Exception e)
        {
            // Invoke wraps the called method's exception in a TargetInvocationException, so the
            // inner message is the one shown.
            Console.WriteLine("Can't run \"" + line + "\": " + (e.InnerException ?? e).Message);
        }
    }

    static void Build(int scene)
    {
        // Scene 1 builds its menu below. Any other index, such as a scene the fader loads later,
        // builds nothing and leaves the scene empty.
        if (scene == 0)
            BuildMenu(true);
        if (scene != 1)
            return;

        // The settings menu comes first, so the language is set before the level's things wake.
        Menu menu = BuildMenu(false);
        // Its Animator becomes the hatch's fader further down.
        GameObject black = new GameObject("BlackScreen");
        black.AddComponent<Animator>();

        GameObject body = new GameObject("Player");
        body.AddComponent<BoxCollider>();
        Player player = body.AddComponent<Player>();
        player.paperSound = Sound(body, "PaperRustle");
        player.aimText = new GameObject("AimText").AddComponent<Text>();
        player.inventory = Hidden("Inventory");
        // There are three slots, and slot k has slotID k, the same number as the item id it stands
        // for.
        player.slots = new Inventory[3];
        for (int i = 0; i < 3; i++)
        {
            // Slots are children of the hidden Inventory, so they stay inactive and unawakened
            // until Tab shows the panel.
            player.slots[i] = new GameObject("Slot" + (i + 1), player.inventory).AddComponent<Inventory>();
            player.slots[i].player = player;
            player.slots[i].slotID = i + 1;
        }
        // Player.Update checks this object's activeSelf to know whether a note is up.
        player.noteView = Hidden("NoteView").AddComponent<Image>();

        GameObject monster = new GameObject("Monster");
        Animator flashlight = new GameObject("Flashlight").AddComponent<Animator>();

        // Place 0 puts the door at (0, 0, 2.5). The player starts at the origin facing +z, so its
        // near face at 2 is within reach 3 without a look. Key id 0 indexes Player.items.
        Door scaryDoor = MakeDoor("JumpscareDoor", 0, 0);
        scaryDoor.jumpscare = true;
        // The same Animator and scream are reused by the crowbar below.
        scaryDoor.jumpscareAnim = monster.AddComponent<Animator>();
        scaryDoor.flashlightAnim = flashlight;
        scaryDoor.jumpscareSound = Sound(monster, "Scream");

        // Key id 9 is still within the ten-slot items array. No item in this scene has id 9.
        Door lockedDoor = MakeDoor("LockedDoor", 1, 9);
        lockedDoor.locked = lockedDoor.canLockpick = true;
        lockedDoor.lockpickUI = Hidden("LockpickUI");
        // Lockpicking sits on the hidden LockpickUI, so its Awake waits until that panel is first
        // shown.
        Lockpicking lockpicking = lockedDoor.lockpickUI.AddComponent<Lockpicking>();
        lockpicking.anim = lockedDoor.lockpickUI.AddComponent<Animator>();
        lockpicking.lockUI = lockedDoor.lockpickUI;
        lockpicking.directionText = new GameObject("DirectionText", lockedDoor.lockpickUI).AddComponent<Text>();
        lockpicking.sound = Sound(lockedDoor.lockpickUI, "PickTurn");
        lockpicking.missSound = Sound(lockedDoor.lockpickUI, "PickMiss");

        // Key id 3 matches the GasKey item made below.
        Door gasDoor = MakeDoor("GasDoor", 2, 3);
        gasDoor.gasDoor = true;

        // The ids 3, 2 and 1 index Player.items, and places 3 to 5 continue the ring.
        MakeItem("GasKey", "Chave", 3, 3);
        MakeItem("Lockpick", "Gazua", 2, 4);
        Item crowbar = MakeItem("Crowbar", "Alavanca", 1, 5);
        crowbar.jumpscare = true;
        crowbar.jumpscareAnim = scaryDoor.jumpscareAnim;
        crowbar.flashlightAnim = flashlight;
        crowbar.jumpscareSound = scaryDoor.jumpscareSound;

        GameObject hatchBody = Thing("Hatch", "Object", 6);
        Object hatch = hatchBody.AddComponent<Object>();
        hatch.ptName = "Alçapão";
        // Tool id 1 is the crowbar's item id.
        hatch.toolId = 1;
        hatch.objectAnimation = hatchBody.AddComponent<Animator>();
        hatch.objectFader = black.GetComponent<Animator>();
        hatch.sound = Sound(hatchBody, "HatchCreak");
        hatch.delay = 0.5f;
        hatch.fadeSeconds = 2f;
        hatch.fade = hatch.teleport = hatch.destroy = true;
        hatch.coordinates = new Vector3(0, -3, 0);

        GameObject caseBody = Thing("Briefcase", "Briefcase", 7);
        // The Animator and the clip added on the next line stay on the body with no field set to
        // them.
        caseBody.AddComponent<Animator>();
        Sound(caseBody, "BriefcaseOpen");
        Briefcase briefcase = caseBody.AddComponent<Briefcase>();
        briefcase.correctCode = "407";
        briefcase.briefcaseUI = Hidden("BriefcaseUI");
        briefcase.i1t = new GameObject("Digit1", briefcase.briefcaseUI).AddComponent<Text>();
        briefcase.i2t = new GameObject("Digit2", briefcase.briefcaseUI).AddComponent<Text>();
        briefcase.i3t = new GameObject("Digit3", briefcase.briefcaseUI).AddComponent<Text>();

        GameObject noteBody = Thing("Note", "Paper", 8);
        Paper note = noteBody.AddComponent<Paper>();
        // Only the names differ. They show in the NoteView log line.
        note.sprite = new Sprite { name = "NoteEnglish" };
        note.ptSprite = new Sprite { name = "NotePortuguese" };
        note.music = note.playSound = true;
        note.musicSource = Sound(noteBody, "NoteMusic");

        GameObject poster = new GameObject("Poster");
        poster.AddComponent<MeshRenderer>();
        // The poster has no collider, so a raycast can never hit it.
        poster.AddComponent<MaterialTranslator>().ptMaterial = new Material { name = "PosterPortuguese" };

        GameObject trap = new GameObject("GasTrap");
        // At 10 units it is out of the player's reach of 3, so only the enter command sets it off.
        trap.transform.position = new Vector3(0, 0, -10);
        trap.AddComponent<BoxCollider>();
        Gas gas = trap.AddComponent<Gas>();
        // A test expects no fade after 19.9 seconds in the trap and one fade within the next 2.
        gas.howLong = 20f;
        gas.gas = new GameObject("GasCloud", trap).AddComponent<ParticleSystem>();
        gas.sound = Sound(trap, "GasHiss");
        gas.door = gasDoor;
        // The gas fades through this scene's menu fader, whose fading flag lets only the first
        // call load.
        gas.fader = menu.fader;
        gas.blood = Hidden("Blood");

        new GameObject("Achievement").AddComponent<Achievements>().achievement = "CHAPTER_1";
    }

    static Menu BuildMenu(bool mainMenu)
    {
        GameObject body = new GameObject("Menu");
        Menu menu = body.AddComponent<Menu>();
        // Only the main menu asks to unlock the mouse. In the level, Player.Start locks it.
        menu.unlockMouse = mainMenu;
        menu.fader = new GameObject("Fader").AddComponent<SceneFader>();
        menu.fader.animator = menu.fader.gameObject.AddComponent<Animator>();
        // The name is what prefixes the mixer's log lines.
        menu.mixer = new AudioMixer { name = "Mixer" };
        menu.ResolutionDropdown = new GameObject("ResolutionDropdown", body).AddComponent<Dropdown>();
        menu.volSlider = new GameObject("VolumeSlider", body).AddComponent<Slider>();
        menu.sensSlider = new GameObject("SensitivitySlider", body).AddComponent<Slider>();
        menu.fullScreenToggle = new GameObject("FullscreenToggle", body).AddComponent<Toggle>();
        // The stub raises onValueChanged only when a value really changes, so setting a control to
        // its current value calls none of these.
        menu.ResolutionDropdown.onValueChanged.AddListener(menu.SetResolution);
        menu.volSlider.onValueChanged.AddListener(menu.SetVolume);
        menu.sensSlider.onValueChanged.AddListener(menu.SetSens);
        menu.fullScreenToggle.onValueChanged.AddListener(menu.SetFullscreen);
        return menu;
    }

    /// <summary>Something the player can aim at: the level's things stand in a ring round the player.</summary>
    static GameObject Thing(string name, string tag, int place)
    {
        GameObject body = new GameObject(name) { tag = tag };
        // Each place is 40° further round a circle of radius 2.5. For example, place 3 is 120°,
        // giving (2.17, 0, -1.25). Places 0 to 8 fill nine distinct spots.
        double angle = place * 40 * Math.PI / 180;
        body.transform.position = new Vector3((float)(2.5 * Math.Sin(angle)), 0, (float)(2.5 * Math.Cos(angle)));
        body.AddComponent<BoxCollider>();
        return body;
    }

    static Door MakeDoor(string name, int place, int keyId)
    {
        GameObject body = Thing(name, "Door", place);
        body.AddComponent<Animator>();
        Door door = body.AddComponent<Door>();
        door.keyId = keyId;
        door.audio = body.AddComponent<AudioSource>();
        // Clips exist only as names, which the log prints when they play.
        door.sounds = new[] { "DoorOpen", "DoorClose", "DoorCreak", "DoorLock" }.Select(n => new AudioClip { name = n }).ToArray();
        return door;
    }

    static Item MakeItem(string name, string ptName, int id, int place)
    {
        Item item = Thing(name, "Item", place).AddComponent<Item>();
        item.ptName = ptName;
        item.id = id;
        return item;
    }

    static AudioSource Sound(GameObject body, string clip)
    {
        AudioSource source = body.AddComponent<AudioSource>();
        source.clip = new AudioClip { name = clip };
        return source;
    }

    static GameObject Hidden(string name)
    {
        GameObject body = new GameObject(name);
        // This runs during Build, while Engine.loading is set, so nothing wakes. Load's enabling
        // pass then stops at this object and its children until something shows it.
        body.SetActive(false);
        return body;
    }
}
