using System;
using System.Collections.Generic;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Makes the game's scenes in code, as loading the scene files would: the objects, their components
/// and their fields. Art is a blank placeholder: a sprite is only a size.
/// </summary>
public static class Scenes
{
    const int obstacles = 8, walls = 9, light = 10, plantes = 11;

    /// <summary>
    /// What the scene's buttons and controls call, by command: "click start", "press rope", ...
    /// </summary>
    public static readonly Dictionary<string, Action> controls = new Dictionary<string, Action>();
    public static GameObject credits;
    public static AudioSource[] sources;
    public static AudioListener listener;

    static Scenes()
    {
        LayerMask.names[obstacles] = "obstacles";
        LayerMask.names[walls] = "walls";
        LayerMask.names[light] = "light";
        LayerMask.names[plantes] = "plantes";
        SceneManager.Register("Menu", Menu);
        SceneManager.Register("Level1", () => Level(true, new Vector2(-3.5f, 1), new Vector2(3, 2), new Vector2(2.5f, -2), new Vector2(-2, -2.5f)));
        SceneManager.Register("Level2", () => Level(false, new Vector2(3.5f, -1), new Vector2(-3, 2), new Vector2(-2.5f, -2), new Vector2(2, 2.5f)));
    }

    /// <summary>
    /// Loads the scene of that build index and runs the frame in which it loads.
    /// </summary>
    public static void Load(int buildIndex)
    {
        SceneManager.LoadScene(buildIndex);
        Engine.Frame();
    }

    static void Menu()
    {
        Common();
        var menu = Make("StartMenu").AddComponent<StartMenu>();
        menu.creditsScreen = credits = Panel("Credits");
        controls["click start"] = menu.StartGame;
        controls["click credits"] = menu.ShowCredits;
    }

    /// <summary>
    /// A level: the light in the middle, the obstacles at the given places, walls around the play
    /// area, a flower in the light and a mushroom in the shade of the first obstacle.
    /// </summary>
    static void Level(bool isFirstLevel, params Vector2[] blocks)
    {
        Common();
        Make("TestsSons").AddComponent<testssons>();

        var lamp = Make("Light");
        var source = Make("LightSource", 0, 0, lamp.transform);
        source.layer = light;
        var glow = source.AddComponent<CircleCollider2D>();
        glow.radius = 20;
        glow.isTrigger = true;
        var fan = Make("LightDetector");
        fan.AddComponent<MeshFilter>();
        var detector = fan.AddComponent<LightDetector>();
        detector.obstacleLayerMask = 1 << obstacles;
        detector.fovAngle = 360;
        Set(lamp.AddComponent<LightObject>(), "lightDetector", detector);
        var lightManager = Make("LightManager").AddComponent<LightManager>();
        lightManager.f_lightRadius = 6;
        lightManager.go_LightDetector = fan;
        lightManager.go_LightSource = source;

        foreach (Vector2 at in blocks)
        {
            var block = Make("Obstacle", at.x, at.y);
            block.layer = obstacles;
            block.AddComponent<SpriteRenderer>();
            block.AddComponent<BoxCollider2D>();
            var drag = block.AddComponent<Drag_and_Drop>();
            drag.obstacleMask = 1 << obstacles;
            drag.wallMask = 1 << walls;
        }
        foreach ((float x, float y, float width, float height) in new[] { (0f, 4f, 12f, 1f), (0f, -4f, 12f, 1f), (-5.5f, 0f, 1f, 9f), (5.5f, 0f, 1f, 9f) })
        {
            var wall = Make("Wall", x, y);
            wall.layer = walls;
            wall.AddComponent<BoxCollider2D>().size = new Vector2(width, height);
        }

        var jauge = Make("Jauge").AddComponent<EquilibreJauge>();
        jauge.flowerMask = Make("FlowerMask").AddComponent<Image>();
        jauge.shroomMask = Make("ShroomMask").AddComponent<Image>();
        jauge.flowerPerc = Label("FlowerPerc");
        jauge.shroomPerc = Label("ShroomPerc");
        jauge.fillSpeed = 0.5f;
        var timer = Make("Timer").AddComponent<Timer>();
        timer.compteur = Label("Compteur");
        timer.compteur.text = "00:00";

        var blackScreen = Make("BlackScreen").AddComponent<Image>();
        blackScreen.color = new Color(0, 0, 0, 1);
        blackScreen.gameObject.SetActive(false);
        var ropeObject = Make("Rope");
        var rope = ropeObject.AddComponent<RestartRope>();
        rope.draggedItemRect = ropeObject.AddComponent<RectTransform>();
        rope.draggedItemRect.position = new Vector3(1850, 950);
        rope.speed = 2000;
        rope.maxPos = 700;
        rope.timeToHeld = 2;
        rope.blackScreen = blackScreen;
        ropeObject.AddComponent<LockRope>();
        controls["press rope"] = () => rope.ChangeDrag(true);
        controls["release rope"] = () =>
        {
            rope.ChangeDrag(false);
            rope.StartFadeOut();
        };
        var restart = Make("RestartButton").AddComponent<RestartButton>();
        restart.anim = restart.gameObject.AddComponent<Animator>();
        restart.blackScreen = blackScreen;
        controls["click restart"] = restart.StartFade;
        controls["hover restart"] = () => restart.StartSpinning(true);
        controls["leave restart"] = () => restart.StartSpinning(false);

        var manager = Make("TestManager").AddComponent<TestManager>();
        manager.timer = timer;
        manager.equilibreJauge = jauge;
        manager.restartButton = rope;
        manager.victoryScreen = Panel("Victory");
        manager.scoreText = Label("Score");
        manager.scoreText.transform.parent = manager.victoryScreen.transform;
        manager.tutorialScreen = Panel("Tutorial");
        manager.flowerPerc = jauge.flowerPerc;
        manager.shroomPerc = jauge.shroomPerc;
        manager.equilibreRequis = new Vector3(30, 50, 20);
        manager.marge = 0.05f;
        manager.startValue = new Vector3(0, 100, 0);
        Set(manager, "isFirstLevel", isFirstLevel);
        manager.flowerParticle = Panel("FlowerConfetti");
        manager.shroomParticle = Panel("ShroomConfetti");
        controls["click ok"] = manager.FinishTutoriel;
        controls["click next"] = manager.GoToNextLevel;
        controls["click win"] = manager.Win;

        // Each prefab points at the next: flower to seed to flower, mushroom to spore to mushroom.
        GameObject fleur = Prefab<fleur>("fleur", 0.5f, true), graine = Prefab<graine>("graine", 0.1f, false);
        GameObject champignon = Prefab<champignon>("champignon", 0.5f, true), spore = Prefab<spore>("spore", 0.1f, false);
        fleur.AddComponent<PopFlower>();
        champignon.AddComponent<PopShroom>();
        fleur.GetComponent<fleur>().graine = graine;
        graine.GetComponent<graine>().fleurs = fleur;
        champignon.GetComponent<champignon>().spore = spore;
        spore.GetComponent<spore>().champignons = champignon;
        Sow<fleur>(fleur, new Vector2(0, 0.5f), detector);
        Sow<champignon>(champignon, blocks[0] * 1.3f, detector);
    }

    /// <summary>
    /// The camera with the listener, the sound manager with its sources and clips, and the audio
    /// button, which every scene has.
    /// </summary>
    static void Common()
    {
        controls.Clear();
        var camera = Make("Main Camera");
        camera.transform.position = new Vector3(0, 0, -10);
        camera.AddComponent<Camera>();
        listener = camera.AddComponent<AudioListener>();
        var sound = Make("SoundManager").AddComponent<SoundManagerStarter>();
        sources = Array.ConvertAll(new[] { "ambiant", "menu", "flower1", "flower2", "flower3", "shroom1", "shroom2", "shroom3" }, field =>
        {
            var audioSource = sound.gameObject.AddComponent<AudioSource>();
            Set(sound, field, audioSource);
            return audioSource;
        });
        foreach (string clip in new[] { "ambiance", "victory", "bloomF", "bloomM", "deathF", "deathM", "button_smash" })
        {
            Set(sound, clip, new AudioClip { name = clip });
        }
        Set(sound, "listener", listener);
        var audio = Make("AudioButton").AddComponent<AudioButton>();
        audio.onB = Make("mute");
        audio.offB = Panel("unmute");
        controls["click mute"] = audio.MuteAudio;
        controls["click unmute"] = audio.ActivateAudio;
    }

    static GameObject Make(string name, float x = 0, float y = 0, Transform parent = null)
    {
        var go = new GameObject(name);
        go.transform.parent = parent;
        go.transform.localPosition = new Vector3(x, y);
        return go;
    }

    static GameObject Panel(string name)
    {
        var panel = Make(name);
        panel.SetActive(false);
        return panel;
    }

    static TextMeshProUGUI Label(string name) => Make(name).AddComponent<TextMeshProUGUI>();

    /// <summary>
    /// A plant or seed prefab: a trigger circle on the plants' layer, and for a plant child 0 with
    /// its animator.
    /// </summary>
    static GameObject Prefab<T>(string name, float radius, bool animated) where T : MonoBehaviour, new()
    {
        var prefab = GameObject.Prefab(name);
        prefab.layer = plantes;
        var body = prefab.AddComponent<CircleCollider2D>();
        body.radius = radius;
        body.isTrigger = true;
        prefab.AddComponent<T>();
        if (animated)
        {
            var animation = GameObject.Prefab("Animation");
            animation.AddComponent<Animator>();
            animation.transform.parent = prefab.transform;
        }
        return prefab;
    }

    /// <summary>
    /// A seed plant: invincible, and it knows the light.
    /// </summary>
    static void Sow<T>(GameObject prefab, Vector2 at, LightDetector detector) where T : MonoBehaviour
    {
        var seedPlant = UnityEngine.Object.Instantiate(prefab, at, Quaternion.identity).GetComponent<T>();
        Set(seedPlant, "invincible", true);
        Set(seedPlant, "spots", new List<LightDetector> { detector });
    }

    /// <summary>
    /// Sets a field by name, private ones too, as the engine's scene loading does.
    /// </summary>
    static void Set(object target, string field, object value)
    {
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
    }
}
