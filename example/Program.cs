/*
 * Reads console lines until input ends or Engine.quit is set, and turns each into an engine call:
 * `wait` runs frames, `show` prints the scene or one object, and anything else sends an On-action
 * message to a live object found by name. Start must run first, because it clears the engine,
 * registers the scene builders, loads Menu and runs one frame.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.InputSystem;

/// <summary>
/// Does the engine's part that Unity's PlayerInput and editor do: loads Menu, then turns typed lines
/// into Input System messages, frames and views of the scene.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Start();
        for (string line; !Engine.quit && (line = Console.ReadLine()) != null;)
        {
            // Only FormatException is caught, which Number throws on a word that is not a number,
            // so a bad number skips that line; any other exception ends Main.
            try
            {
                Run(line);
            }
            catch (FormatException e)
            {
                Console.WriteLine("error: " + e.Message);
            }
        }
    }

    /// <summary>Loads Menu and runs its first frame, as Unity does before any input.</summary>
    public static void Start()
    {
        Engine.Reset();
        Scenes.Register();
        Engine.Load("Menu");
        Engine.Frame();
    }

    /// <summary>One typed line: `OBJECT ACTION [x y]`, `wait SECONDS`, `show [OBJECT]`.</summary>
    public static void Run(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return;
        }
        if (words[0] == "wait" && words.Length == 2)
        {
            // Engine.Run rounds seconds over the 0.02 step to a frame count, e.g. wait 1.5 runs 75
            // frames.
            Engine.Run(Number(words[1]));
            return;
        }
        if (words[0] == "show")
        {
            Show(words.Length > 1 ? words[1] : null);
            return;
        }
        GameObject target = GameObject.Find(words[0]);
        if (target == null || words.Length < 2)
        {
            Console.WriteLine("error: no object " + words[0] + " with an action");
            return;
        }
        // A value exists only when both x and y follow the action. With no numbers, or only one,
        // it is null, which InputValue reports as pressed; e.g. `NAME Move 0 1` sends OnMove the
        // Vector2 (0, 1).
        object value = words.Length >= 4 ? new Vector2(Number(words[2]), Number(words[3])) : null;
        target.SendMessage("On" + words[1], new InputValue(value));
    }

    /// <summary>
    /// Invariant culture makes 0.5 parse with a dot whatever the machine's locale.
    /// </summary>
    static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);

    static void Show(string name)
    {
        if (name == null)
        {
            Console.WriteLine("in scene " + Engine.scene);
            Console.WriteLine("roots: " + string.Join(", ", Engine.Live().Where(o => o.transform.parent == null)));
            Console.WriteLine("cursor " + Cursor.lockState + ", visible " + Cursor.visible);
            Console.WriteLine("displays: " + string.Join(", ", Display.displays.Select(d => d.active ? "active" : "inactive")));
            return;
        }
        GameObject target = GameObject.Find(name);
        if (target == null)
        {
            Console.WriteLine("error: no object " + name);
            return;
        }
        Console.WriteLine(target.name + " position " + target.transform.position + " rotation " + target.transform.rotation);
        Console.WriteLine("  children: " + string.Join(", ", target.transform.Cast<Transform>().Select(t => t.gameObject.name + " " + t.position)));
        foreach (Component component in target.GetComponents<Component>().Where(c => !(c is Transform)))
        {
            // Covers public fields, inherited public ones included, and private ones marked
            // SerializeField: the set the scene builders fill.
            var fields = component.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .Where(f => f.IsPublic || f.IsDefined(typeof(SerializeField)));
            Console.WriteLine("  " + component.GetType().Name + ": " + string.Join(", ", fields.Select(f => f.Name + " " + Format(f.GetValue(component), true))));
        }
    }

    /// <summary>
    /// intoStructs is true only for a component's own field, so a struct there is opened one level
    /// into its public fields, e.g. a Vector3 field prints as {x 0, y 1.8, z 3}. Inside a struct or
    /// a list, values fall back to ToString, where the same Vector3 prints as (0, 1.8, 3).
    /// </summary>
    static string Format(object value, bool intoStructs)
    {
        switch (value)
        {
            case null:
                return "null";
            case UnityEngine.Object obj:
                return obj == null ? "null" : obj.ToString();
            case float number:
                return number.ToString("0.###", CultureInfo.InvariantCulture);
            // Strings also implement IEnumerable, so they are matched first and print whole rather
            // than as a list of characters.
            case string text:
                return text;
            case IEnumerable items:
                return "[" + string.Join(", ", items.Cast<object>().Select(item => Format(item, false))) + "]";
        }
        Type type = value.GetType();
        if (!intoStructs || !type.IsValueType || type.IsPrimitive || type.IsEnum)
        {
            return value.ToString();
        }
        return "{" + string.Join(", ", type.GetFields().Select(f => f.Name + " " + Format(f.GetValue(value), false))) + "}";
    }
}
