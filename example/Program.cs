/*
 * Drives the game's scenes without a screen from typed commands on standard input, printing after
 * each command only the differences in what is on screen. Start registers the scene builders,
 * boots into scene 0 and runs a zero-length frame so its scripts start. Do turns a line into a
 * button call or a contact and then advances frames of 0.125 unscaled seconds, restarting the
 * display after each scene load. Show compares a fresh snapshot against the one kept in shown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host: loads the menu and plays typed commands, one a line: a button (NAME or NAME N),
/// "wait S", "trigger TAG" or "collide NAME". After each it prints what changed on the screen.
/// </summary>
public static class Program
{
    const float Step = 0.125f;
    /// <summary>
    /// The last snapshot printed, keyed as Show builds it; it is emptied on each scene change so
    /// the new scene prints in full.
    /// </summary>
    static Dictionary<string, string> shown = new Dictionary<string, string>();

    public static void Main()
    {
        Start();
        for (string line; !Engine.quit && (line = Console.ReadLine()) != null;)
        {
            Do(line);
        }
    }

    public static void Start()
    {
        // The builders must be registered before Boot, because Boot builds scene 0 from them.
        Scenes.Register();
        Engine.Boot();
        shown.Clear();
        Engine.Frame(0);
        Show();
    }

    public static void Do(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return;
        }
        var frames = 1;
        if (words[0] == "wait")
        {
            // Rounded up to whole frames: wait 1 gives 8 frames, wait 0.1 gives 1; any command
            // that is not wait runs one frame.
            frames = (int)Math.Ceiling(float.Parse(words[1]) / Step);
        }
        else if (words[0] == "trigger" || words[0] == "collide")
        {
            var player = GameObject.FindGameObjectWithTag("Player");
            // trigger finds the other object by tag and sends its Collider, collide finds it by
            // name; both lookups see only active objects, and the first match in scene order wins.
            var other = words[0] == "trigger" ? GameObject.FindGameObjectWithTag(words[1]) : GameObject.Find(words[1]);
            if (player == null || other == null)
            {
                Console.WriteLine("nothing here touches " + words[1]);
                return;
            }
            if (words[0] == "trigger")
            {
                player.SendMessage("OnTriggerEnter", other.GetComponent<Collider>());
            }
            else
            {
                player.SendMessage("OnCollisionEnter", new Collision { gameObject = other });
            }
        }
        else
        {
            var args = words.Skip(1).Select(w => (object)int.Parse(w)).ToArray();
            // The button is the first script in scene order whose own class declares a public
            // instance method of that name taking as many parameters as were given, all parsed as
            // int.
            var button = Engine.scene.SelectMany(g => g.GetComponents<MonoBehaviour>())
                .Select(s => (script: s, method: s.GetType().GetMethod(words[0], BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)))
                .FirstOrDefault(b => b.method != null && b.method.GetParameters().Length == args.Length);
            if (button.method == null)
            {
                Console.WriteLine("no button " + line);
                return;
            }
            button.method.Invoke(button.script, args);
        }
        for (var i = 0; i < frames && !Engine.quit; i++)
        {
            // After a load, this prints the new level, empties the snapshot and runs a zero-length
            // frame so the new scripts' Start runs before the next Show; any remaining frames run
            // in the new scene.
            if (Engine.Frame(Step))
            {
                Console.WriteLine("scene " + Application.loadedLevel);
                shown.Clear();
                Engine.Frame(0);
            }
        }
        Show();
    }

    static void Show()
    {
        var now = new Dictionary<string, string> { ["timeScale"] = Time.timeScale.ToString() };
        foreach (var gameObject in Engine.scene.Where(g => g.activeSelf))
        {
            now["+" + gameObject.name] = "";
            foreach (var component in gameObject.GetComponents<Component>())
            {
                var value = component switch
                {
                    Text text => text.text,
                    Button button => button.interactable ? "interactable" : "not interactable",
                    Slider slider => slider.value.ToString(),
                    Camera camera => "depth " + camera.depth,
                    _ => null
                };
                if (value != null)
                {
                    now[gameObject.name + " " + component.GetType().Name] = value;
                }
            }
        }
        foreach (var type in Engine.scene.SelectMany(g => g.GetComponents<MonoBehaviour>()).Select(s => s.GetType()).Distinct())
        {
            foreach (var field in type.GetFields(BindingFlags.Public | BindingFlags.Static).Where(f => f.FieldType.IsPrimitive))
            {
                now[type.Name + "." + field.Name] = field.GetValue(null).ToString();
            }
        }
        foreach (var pref in Engine.prefs)
        {
            now["PlayerPrefs " + pref.Key] = pref.Value.ToString();
        }
        foreach (var key in now.Keys.Where(k => !shown.TryGetValue(k, out var old) || old != now[k]))
        {
            Console.WriteLine(key[0] == '+' ? key : key + ": " + now[key]);
        }
        // Only whole objects are reported as gone; the value lines of an object that left vanish
        // without a line of their own.
        foreach (var key in shown.Keys.Where(k => k[0] == '+' && !now.ContainsKey(k)))
        {
            Console.WriteLine("-" + key.Substring(1));
        }
        shown = now;
    }
}
