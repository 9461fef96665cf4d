// The start: does the engine's part and no more. Registers the two scenes, loads MainScene, runs
// frames and takes one typed command a line on standard input until Quit or the end of input;
// after each command it prints what changed on screen. The README lists the commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    public static void Main()
    {
        // Application.Quit raises quitting at once, so a command that quits stops the loop before
        // another line is read.
        bool quit = false;
        Application.quitting += () => quit = true;
        Commands.Start();
        var screen = new Screen();
        // The snapshot starts empty, so this first call prints every entry of the loaded menu.
        Console.Write(screen.Changes());
        string line;
        // ReadLine gives null at the end of input, which ends the run as Quit does.
        while (!quit && (line = Console.ReadLine()) != null)
        {
            Console.Write(Commands.Do(line));
            Console.Write(screen.Changes());
        }
    }
}

public static class Commands
{
    public static void Start()
    {
        // Scenes must be registered before LoadScene can build one.
        Scenes.Register();
        // The pointer starts at the middle of the screen.
        Scenes.Point.Perform(new Vector2(960, 540));
        SceneManager.LoadScene(0);
        PlayerLoop.RunFrame();
    }

    // Runs one command, then a frame (run: the frames of that many seconds); returns what it has to say.
    public static string Do(string line)
    {
        // Repeated spaces make no empty words. A blank line leaves the array empty, so
        // FirstOrDefault gives null and nothing runs, not even a frame.
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        try
        {
            switch (w.FirstOrDefault())
            {
                case null:
                    return "";
                case "run":
                    // The frame count is seconds over deltaTime, rounded. With a deltaTime of
                    // 0.02, run 1.5 gives 75 frames, and zero or a negative number gives none. It
                    // returns early, so no extra frame follows.
                    for (int i = (int)Math.Round(Number(w[1]) / Time.deltaTime); i > 0; i--)
                    {
                        PlayerLoop.RunFrame();
                    }
                    return "";
                // look only reads, so it returns before the frame below.
                case "look":
                    return Look();
                case "point":
                    Scenes.Point.Perform(new Vector2(Number(w[1]), Number(w[2])));
                    break;
                case "click":
                    Scenes.Click.Perform(1f);
                    break;
                case "press":
                    // Invokes the listeners directly, whether or not the button is interactable.
                    // An object with no Button gives null, and the call then throws a
                    // NullReferenceException, which is reported below.
                    Find(w[1]).GetComponent<Button>().onClick?.Invoke();
                    break;
                case "toggle":
                    // Any third word other than on switches the toggle off.
                    Find(w[1]).GetComponent<Toggle>().isOn = w[2] == "on";
                    break;
                case "slider":
                    Slider slider = Find(w[1]).GetComponent<Slider>();
                    // A locked slider is refused with an ArgumentException, so the message names
                    // the slider.
                    slider.value = slider.interactable ? Number(w[2]) : throw new ArgumentException($"{w[1]} is locked");
                    break;
                case "hover":
                    // The first component that implements the handler gets a new, empty event. No
                    // pointer moves.
                    Find(w[1]).GetComponent<IPointerEnterHandler>().OnPointerEnter(new PointerEventData());
                    break;
                case "leave":
                    Find(w[1]).GetComponent<IPointerExitHandler>().OnPointerExit(new PointerEventData());
                    break;
                default:
                    return "commands: run S, point X Y, click, press NAME, toggle NAME on|off, slider NAME V, hover NAME, leave NAME, look\n";
            }
        }
        catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException || e is NullReferenceException)
        {
            return $"cannot do '{line}': {e.Message}\n";
        }
        // Every action command is followed by one frame, so its effects show in the Changes
        // printed next.
        PlayerLoop.RunFrame();
        return "";
    }

    /// <summary>
    /// Invariant culture means a dot is the decimal mark whatever the machine's locale.
    /// </summary>
    private static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    /// <summary>
    /// Only active objects are found, so controls inside a closed panel cannot be named.
    /// </summary>
    private static GameObject Find(string name) =>
        GameObject.Find(name) ?? throw new ArgumentException($"no active object named {name}");

    // Every active object of the scene but the UI, with its position, and the doors, valve and steam.
    private static string Look()
    {
        var sb = new StringBuilder();
        foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>())
        {
            // Walks up to the root so that everything under Canvas, the UI, is skipped.
            Transform root = t;
            while (root.parent != null)
            {
                root = root.parent;
            }
            if (root.name == "Canvas")
            {
                continue;
            }
            sb.Append($"{t.name} {t.position}");
            HingeJoint hinge = t.GetComponent<HingeJoint>();
            ParticleSystem ps = t.GetComponent<ParticleSystem>();
            // A hinge counts as turning while its motor is on.
            sb.Append(hinge == null ? "" : hinge.useMotor ? " turning" : " still");
            sb.Append(ps == null ? "" : ps.isPlaying ? " playing" : " stopped");
            sb.Append('\n');
        }
        return sb.ToString();
    }
}

// What the screen shows; Changes tells what is new since the last call.
public class Screen
{
    private Dictionary<string, string> shown = new Dictionary<string, string>();

    public string Changes()
    {
        // Keys join a kind and a name. Two objects of the same kind and name share one entry, and
        // the last one found wins.
        var now = new Dictionary<string, string> { ["scene"] = SceneManager.GetActiveScene().name };
        // Inactive objects are included, so a panel that closes is reported as closed rather than
        // disappearing.
        foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>(true).Where(t => t.name.EndsWith("Panel")))
        {
            now["panel " + t.name] = t.gameObject.activeInHierarchy ? "open" : "closed";
        }
        foreach (Text t in UnityEngine.Object.FindObjectsOfType<Text>())
        {
            now["text " + t.name] = t.text;
        }
        foreach (Image i in UnityEngine.Object.FindObjectsOfType<Image>())
        {
            now["image " + i.name] = "fill " + i.fillAmount.ToString("F2", CultureInfo.InvariantCulture) + (i.color.Equals(Color.white) ? "" : $" {i.color}");
        }
        foreach (Toggle t in UnityEngine.Object.FindObjectsOfType<Toggle>())
        {
            now["toggle " + t.name] = t.isOn ? "on" : "off";
        }
        foreach (Slider s in UnityEngine.Object.FindObjectsOfType<Slider>())
        {
            now["slider " + s.name] = s.value.ToString("F2", CultureInfo.InvariantCulture) + (s.interactable ? "" : " (locked)");
        }
        foreach (AudioSource a in UnityEngine.Object.FindObjectsOfType<AudioSource>())
        {
            now["audio " + a.name] = string.Format(CultureInfo.InvariantCulture, "{0} {1} at volume {2:F2}",
                a.isPlaying ? "plays" : "silent", a.clip?.name ?? "-", a.volume);
        }
        var sb = new StringBuilder();
        // Only keys that are new or whose value differs are printed. Keys that disappear, as when
        // a scene unloads, are dropped without a line.
        foreach (KeyValuePair<string, string> kv in now.Where(kv => !shown.TryGetValue(kv.Key, out string old) || old != kv.Value))
        {
            sb.Append($"{kv.Key}: {kv.Value}\n");
        }
        shown = now;
        return sb.ToString();
    }
}
