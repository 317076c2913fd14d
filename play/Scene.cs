using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Scene 0, built in code as the engine would load it from the scene file. No art: every object is
/// a blank placeholder.
/// </summary>
public static class Scene
{
    /// <summary>
    /// The subtitle's text, which the start prints.
    /// </summary>
    public static Text Subtitle;

    /// <summary>
    /// Starts the engine afresh and builds scene 0; SceneManager.LoadScene(0) builds it again.
    /// </summary>
    public static void Load()
    {
        Engine.Clear();
        SceneManager.Builder = Build;
        Build();
    }

    static void Build()
    {
        // First, so that GameManager.OnEnable finds the music.
        var audio = Make("AudioManager");
        var registered = new List<Audio>();
        foreach (string name in new[] { "Theme", "GameTheme", "Game", "Giggle", "Appear", "Fire", "Hover", "Curtains" })
        {
            registered.Add(new Audio { Name = name, AudioClip = AudioClip.Create(name, 44100, 1, 44100, false), Volume = 1 });
        }
        audio.AddComponent<AudioDatabase>().DatabaseAsset = new AudioDatabaseAsset { RegisteredAudio = registered };
        audio.AddComponent<AudioManager>();

        var camera = Make("Main Camera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        var cameraAnimator = camera.AddComponent<Animator>();
        var eventSystem = Make("EventSystem").AddComponent<EventSystem>();

        var menu = Make("MainMenu");
        var buttons = Make("Buttons", menu);
        Make("StartButton", buttons);
        Make("QuitButton", buttons);
        var buttonAnimator = buttons.AddComponent<Animator>();
        buttonAnimator.clips["Hide"] = () => buttons.SetActive(false);
        Add<MainMenuController>(menu, "buttonAnimator", buttonAnimator);

        var curtains = Make("Curtains");
        Add<Curtains>(curtains, "animator", curtains.AddComponent<Animator>(), "source", curtains.AddComponent<AudioSource>(),
            "curtainSound", registered[7].AudioClip);

        var subtitles = Make("Subtitles");
        var panel = Make("SubtitlePanel", subtitles, false);
        Subtitle = Make("SubtitleText", panel).AddComponent<Text>();
        var progressButton = Make("ProgressButton", subtitles, false);
        progressButton.AddComponent<Click>();
        Add<Subtitles>(subtitles, "panel", panel, "text", Subtitle, "progressButton", progressButton);

        var sea = Make("Sea", null, true, 0, -5);
        sea.AddComponent<Renderer>();
        sea.AddComponent<SpriteReceiveCastShadows>();

        var ship = Make("Ship");
        var shipBody = Make("ShipBody", ship, false);
        shipBody.AddComponent<Renderer>();
        shipBody.AddComponent<SpriteReceiveCastShadows>();
        Add<Ship>(ship, "shipGameObject", shipBody, "shipAnmAnimator", ship.AddComponent<Animator>());

        var nessie = Make("Nessie");
        var nessieBody = Make("NessieBody", nessie, false, 0, 3);
        nessieBody.tag = "Nessie";
        nessieBody.AddComponent<SphereCollider>().radius = 1;
        var explosion = Make("Explosion", nessie, false);
        explosion.AddComponent<SelfDestructHandler>();
        var nessieAnimator = nessie.AddComponent<Animator>();
        nessieAnimator.clips["Die"] = () => explosion.SetActive(true);
        Add<Nessie>(nessie, "nessieGameObject", nessieBody, "nessAnimator", nessieAnimator);

        // Prefabs lie under a hidden holder, so they take no part in the frames.
        var prefabs = Make("Prefabs", null, false);
        var bullet = Make("Bullet", prefabs);
        Add<Bullet>(bullet, "rigidbody", bullet.AddComponent<Rigidbody>());
        bullet.AddComponent<SphereCollider>().radius = 0.25f;

        // The spawn point lies straight below Nessie: the bullets fly up.
        var cannon = Make("Cannon", null, false, 0, -4);
        var bulletSpawn = Make("BulletSpawn", cannon, true, 0, 1);
        Add<Cannon>(cannon, "animator", cannon.AddComponent<Animator>(), "cannon", cannon, "bulletPrefab", bullet,
            "bulletStartPosition", bulletSpawn.transform, "eventSystem", eventSystem);

        var terminal = Make("Terminal");
        var window = Make("Window", terminal, false);
        var oldContent = Make("OldContent", window);
        var newContent = Make("NewContent", window, false);
        var terminalAnimator = terminal.AddComponent<Animator>();
        terminalAnimator.clips["TerminalAppear"] = () => window.SetActive(true);
        terminalAnimator.clips["TerminalDisappear"] = () => window.SetActive(false);
        // The pointer is blocked over the corner that holds the terminal button.
        var corner = Make("TerminalCorner");
        corner.AddComponent<BlockPointer>();
        var terminalButton = Make("TerminalButton", corner, false);
        var outline = new Material();
        outline.SetColor("_OutlineColor", new Color(0, 1, 0));
        terminalButton.AddComponent<Image>().material = outline;
        Add<ButtonBlink>(terminalButton, "length", 1f);

        var tickleplane = Make("TicklePlane", null, false);
        Add<AppTickle>(tickleplane, "tickle", tickleplane.AddComponent<AudioSource>(), "tickanim", tickleplane.AddComponent<Animator>());
        var windmills = Make("Windmills");
        var windAnimator = windmills.AddComponent<Animator>();

        var kraken = Make("Kraken");
        var krakenAnimator = kraken.AddComponent<Animator>();
        krakenAnimator.clips["Appear"] = kraken.AddComponent<AudioManagerAnimHook>().PlayAppear;
        var windrad = Make("KrakenWindmill", kraken, false);
        Add<Kraken>(kraken, "kraken", krakenAnimator, "windradAnimator", windrad.AddComponent<Animator>(), "Windrad", windrad);
        var tentacles = new WindTickle[4];
        for (int i = 0; i < tentacles.Length; i++)
        {
            tentacles[i] = Tickle("Tentacle" + (i + 1), kraken);
            tentacles[i].gameObject.tag = "Nessie";
        }

        Add<TerminalManager>(terminal, "termGameObject", window, "animator", terminalAnimator, "termButton", terminalButton,
            "dropdown", Make("Dropdown", oldContent).AddComponent<Dropdown>(),
            "firstDropdown", Make("FirstDropdown", newContent).AddComponent<Dropdown>(),
            "secondDropdown", Make("SecondDropdown", newContent).AddComponent<Dropdown>(),
            "camera", cameraAnimator, "tickleplane", tickleplane, "windAnimator", windAnimator,
            "tick", Tickle("Windmill1", windmills), "tick2", Tickle("Windmill2", windmills), "krAnimator", krakenAnimator,
            "krakktickle", tentacles[0], "krakktickle2", tentacles[1], "krakktickle3", tentacles[2], "krakktickle4", tentacles[3]);

        var sunDown = Make("SunDown");
        sunDown.AddComponent<Volume>().profile = new VolumeProfile { components = { new Vignette(), new ColorAdjustments() } };
        sunDown.AddComponent<SunDown>();

        // Scenery comes in on the right above the sea and goes at the despawner on the left.
        var dynamicManager = Make("DynamicManager").AddComponent<DynamicManager>();
        dynamicManager.Speed = 4;
        dynamicManager.Direction = new Vector3(-1, 0, 0);
        var scenery = new List<GameObject>();
        foreach (string name in new[] { "Cloud", "Island" })
        {
            var prefab = Make(name, prefabs);
            prefab.AddComponent<Dynamic>();
            prefab.AddComponent<SphereCollider>();
            scenery.Add(prefab);
        }
        var spawner = Make("DynamicsSpawner", null, true, 20, 7);
        Add<DynamicsSpawner>(spawner, "Dynamics", scenery, "parent", spawner.transform);
        var despawner = Make("DynamicsDespawner", null, true, -20, 7);
        var trigger = despawner.AddComponent<SphereCollider>();
        trigger.isTrigger = true;
        trigger.radius = 1.5f;
        despawner.AddComponent<DynamicsDespawner>();

        Add<GameManager>(Make("GameManager"), "cannon", cannon, "oldTermContent", oldContent, "newTermContent", newContent);
    }

    static GameObject Make(string name, GameObject parent = null, bool shown = true, float x = 0, float y = 0)
    {
        var made = new GameObject(name);
        made.transform.parent = parent?.transform;
        made.transform.localPosition = new Vector3(x, y);
        if (!shown)
        {
            made.SetActive(false);
        }
        return made;
    }

    /// <summary>
    /// Adds the component and sets its serialized fields by name, as the engine's loader does.
    /// </summary>
    static T Add<T>(GameObject target, params object[] fields) where T : Component
    {
        T component = target.AddComponent<T>();
        for (int i = 0; i < fields.Length; i += 2)
        {
            typeof(T).GetField((string)fields[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(component, fields[i + 1]);
        }
        return component;
    }

    static WindTickle Tickle(string name, GameObject parent)
    {
        var tickled = Make(name, parent);
        return Add<WindTickle>(tickled, "tickle", tickled.AddComponent<AudioSource>(), "tickanim", tickled.AddComponent<Animator>());
    }
}
