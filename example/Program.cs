using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

// Plays the engine's part: loads the menu, then reads one command a line and prints what the screen
// shows after it, until the input ends or the game quits.
Scenes.Load(0);
Console.WriteLine(Commands.Show());
string line;
while (!Application.quitRequested && (line = Console.ReadLine()) != null)
{
    Console.WriteLine(Commands.Do(line));
}

/// <summary>
/// The player's typed input, fed to the engine, and one line of what the screen shows.
/// </summary>
public static class Commands
{
    static readonly Dictionary<string, KeyCode> keys = new Dictionary<string, KeyCode>
    {
        { "space", KeyCode.Space }, { "right", KeyCode.RightArrow }, { "left", KeyCode.LeftArrow }, { "s", KeyCode.S }
    };

    /// <summary>
    /// wait S runs S seconds of frames; every other command is one frame of input: mouse X Y, down,
    /// up, key K, and the scene's controls (click, press, release, hover, leave NAME).
    /// </summary>
    public static string Do(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        try
        {
            switch (words[0])
            {
                case "wait":
                    for (int frames = (int)Math.Round(Number(words[1]) * 60); frames > 0 && !Application.quitRequested; frames--)
                    {
                        Engine.Frame();
                    }
                    return Show();
                case "mouse":
                    Input.mousePosition = new Vector3(Number(words[1]), Number(words[2]));
                    break;
                case "down":
                case "up":
                    Input.mouseButton = words[0] == "down";
                    break;
                case "key":
                    Input.keys.Add(keys[words[1]]);
                    break;
                default:
                    Scenes.controls[string.Join(" ", words)]();
                    break;
            }
        }
        catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is KeyNotFoundException)
        {
            return "unknown command: " + line;
        }
        Engine.Frame();
        Input.keys.Clear();
        return Show();
    }

    static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);

    /// <summary>
    /// The scene, the timer, the gauge, the plants, the panels and the black screen, the sound, the
    /// light rays that obstacles stop and where the obstacles are.
    /// </summary>
    public static string Show()
    {
        var shown = new List<string> { SceneManager.GetActiveScene().name };
        TestManager level = TestManager.Instance;
        if (level)
        {
            Vector2 count = level.equilibreJauge.GetCount();
            shown.Add("timer " + level.timer.compteur.text);
            shown.Add("gauge " + level.flowerPerc.text + " flowers " + level.shroomPerc.text + " mushrooms (counts " + count.x + " and " + count.y + ")");
            shown.Add("live " + UnityEngine.Object.FindObjectsOfType<fleur>().Length + " flowers " + UnityEngine.Object.FindObjectsOfType<champignon>().Length + " mushrooms");
            if (level.tutorialScreen.activeSelf)
            {
                shown.Add("tutorial");
            }
            if (level.victoryScreen.activeSelf)
            {
                shown.Add("victory " + level.scoreText.text);
            }
            if (level.restartButton.blackScreen.gameObject.activeSelf)
            {
                shown.Add("black " + level.restartButton.blackScreen.color.a.ToString("0.00", CultureInfo.InvariantCulture));
            }
        }
        if (Scenes.credits)
        {
            shown.Add(Scenes.credits.activeSelf ? "credits" : "no credits");
        }
        AudioSource music = Scenes.sources[0];
        shown.Add("music " + (music.clip?.name ?? "none") + (music.isPlaying ? " playing" : " stopped"));
        string sounds = string.Join(" ", Scenes.sources.Skip(2).Where(s => s.isPlaying).Select(s => s.clip.name));
        shown.Add("sounds " + (sounds == "" ? "none" : sounds));
        shown.Add("volume " + AudioListener.volume + " listener " + (Scenes.listener.enabled ? "on" : "off"));
        foreach (LightDetector fan in UnityEngine.Object.FindObjectsOfType<LightDetector>())
        {
            Vector3[] rays = fan.GetComponent<MeshFilter>().mesh?.vertices;
            if (rays != null)
            {
                shown.Add("rays stopped " + rays.Skip(1).Count(v => Vector3.Distance(v, rays[0]) < fan.fovRadius - 0.01f) + " of " + (rays.Length - 1));
            }
        }
        string[] blocks = UnityEngine.Object.FindObjectsOfType<Drag_and_Drop>().Select(d => ((Vector2)d.transform.position).ToString()).ToArray();
        if (blocks.Length > 0)
        {
            shown.Add("obstacles " + string.Join(" ", blocks));
        }
        return string.Join(" | ", shown);
    }
}
