// The start: does Unity's part for the game's scripts. It loads a scene, then runs each COMMAND as
// a button or an animation event would call it, runs the frames that follow, and prints what changed.
//   dotnet run --project example -- [--scene NAME] COMMAND...
// COMMAND is Method, Method:ARG or Component.Method:ARG (several ARGs comma-separated).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Program
{
    public static void Main(string[] args)
    {
        int first = args.Length > 1 && args[0] == "--scene" ? 2 : 0;
        Scenes.Load(first == 2 ? args[1] : "StartGame");
        Console.WriteLine("Scene " + SceneManager.GetActiveScene().name + " loaded");
        foreach (string command in args.Skip(first)) Run(command);
    }

    /// <summary>One command: the call, the frames until the scroll rests, a new scene, the changes.</summary>
    public static void Run(string command)
    {
        Console.WriteLine("> " + command);
        Dictionary<object, string> before = State();
        int scene = SceneManager.GetActiveScene().handle;
        try
        {
            Call(command);
        }
        catch (Exception e)
        {
            Debug.LogException(e is TargetInvocationException ? e.InnerException : e);
        }
        for (int frame = 0, still = 0; frame < 200 && still < 2; frame++)
        {
            string scroll = Scroll();
            Engine.Frame();
            still = Scroll() == scroll ? still + 1 : 0;
        }
        if (SceneManager.GetActiveScene().handle != scene)
        {
            Scenes.Build(SceneManager.GetActiveScene().name);
            Console.WriteLine("Scene " + SceneManager.GetActiveScene().name + " loaded");
        }
        foreach (KeyValuePair<object, string> now in State())
        {
            before.TryGetValue(now.Key, out string old);
            if (old != now.Value && (old != null || now.Key is string)) Console.WriteLine("  " + Name(now.Key) + ": " + (old ?? "none") + " -> " + now.Value);
        }
    }

    /// <summary>The public method of that name on the first live, active component that has it.</summary>
    static void Call(string command)
    {
        string[] parts = command.Split(':', 2);
        string[] args = parts.Length > 1 ? parts[1].Split(',') : new string[0];
        string type = parts[0].Contains('.') ? parts[0].Substring(0, parts[0].LastIndexOf('.')) : null;
        string name = parts[0].Substring(parts[0].LastIndexOf('.') + 1);
        foreach (MonoBehaviour component in Object.FindObjectsOfType<MonoBehaviour>(false))
        {
            MethodInfo method = component.GetType().GetMethod(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
            if (method == null || (type != null && component.GetType().Name != type)) continue;
            int next = 0;
            method.Invoke(component, method.GetParameters().Select(p => Argument(p.ParameterType, args, ref next)).ToArray());
            return;
        }
        Debug.Log("No live component has a public method " + parts[0]);
    }

    /// <summary>
    /// A Text is the level button labelled ARG; a position is the pointer's; other values are parsed.
    /// </summary>
    static object Argument(Type type, string[] args, ref int next)
    {
        if (type == typeof(Vector3)) return Input.mousePosition;
        string arg = args[next++];
        if (type == typeof(Text)) return Object.FindObjectsOfType<Text>(true).First(t => t.name == "Number" && t.text == arg);
        return type.IsEnum ? Enum.Parse(type, arg) : Convert.ChangeType(arg, type, CultureInfo.InvariantCulture);
    }

    static string Scroll() => string.Join(",", Object.FindObjectsOfType<ScrollRect>(true).Select(r => r.horizontalNormalizedPosition));

    /// <summary>What the player sees and keeps: objects on or off, texts, music, scroll, time, saved keys.</summary>
    static Dictionary<object, string> State()
    {
        var state = new Dictionary<object, string>();
        foreach (GameObject o in Object.FindObjectsOfType<GameObject>(true)) state[o] = o.activeSelf ? "on" : "off";
        foreach (Text t in Object.FindObjectsOfType<Text>(true)) state[t] = "\"" + t.text + "\"";
        foreach (AudioSource a in Object.FindObjectsOfType<AudioSource>(true)) state[a] = a.isPlaying ? "playing" : "stopped";
        foreach (ScrollRect r in Object.FindObjectsOfType<ScrollRect>(true)) state[r] = r.horizontalNormalizedPosition.ToString("0.00", CultureInfo.InvariantCulture);
        state["Time.timeScale"] = Time.timeScale.ToString(CultureInfo.InvariantCulture);
        string prefs = Environment.GetEnvironmentVariable("PLAYERPREFS") ?? "playerprefs.txt";
        foreach (string line in File.Exists(prefs) ? File.ReadAllLines(prefs) : new string[0]) state["PlayerPrefs " + line.Split('=')[0]] = line.Split('=')[1];
        return state;
    }

    static string Name(object key)
    {
        if (!(key is Component component)) return key as string ?? Path(((GameObject)key).transform);
        return Path(component.transform) + " (" + component.GetType().Name + ")";
    }

    static string Path(Transform t) => t.parent == null ? t.gameObject.name : Path(t.parent) + "/" + t.gameObject.name;
}
