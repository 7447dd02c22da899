using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using System.Runtime.CompilerServices;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test is a fresh launch of the game: every static of the game, the engine and the plug-ins
/// back to its first value, saved progress only as the test gives it, and the console captured.
/// </summary>
static class World
{
    static readonly string prefs = Path.Combine(Path.GetTempPath(), "game-tests-playerprefs.txt");
    static StringWriter log;

    public static string Log => log.ToString();

    public static void Reset(params (string key, int value)[] saved)
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS", prefs);
        File.WriteAllLines(prefs, saved.Select(p => p.key + "=" + p.value));
        foreach (Type type in typeof(UIStartGame).Assembly.GetTypes().Where(t => !t.ContainsGenericParameters && !t.IsDefined(typeof(CompilerGeneratedAttribute))))
        {
            for (Type t = type; t != null && t.Assembly == type.Assembly; t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(f => !f.IsLiteral && !f.IsInitOnly))
                {
                    f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
                }
                if (t.TypeInitializer != null) Rerun(t.TypeInitializer);
            }
        }
        Console.SetOut(log = new StringWriter());
    }

    /// <summary>Runs a static constructor once more: reflection's Invoke leaves one that ran alone.</summary>
    static void Rerun(ConstructorInfo initializer)
    {
        var call = new DynamicMethod("rerun", null, null, initializer.Module, true);
        ILGenerator il = call.GetILGenerator();
        il.Emit(OpCodes.Call, initializer);
        il.Emit(OpCodes.Ret);
        call.Invoke(null, null);
    }

    public static void Launch(string scene, params (string key, int value)[] saved)
    {
        Reset(saved);
        Scenes.Load(scene);
    }

    /// <summary>Runs the commands as the start does and returns what they printed.</summary>
    public static string Run(params string[] commands)
    {
        int from = log.GetStringBuilder().Length;
        foreach (string command in commands) Program.Run(command);
        return Log.Substring(from);
    }

    public static int Pref(string key) => PlayerPrefs.GetInt(key);
}
