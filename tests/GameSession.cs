// Starts the game as the host does, in a fresh copy of the game's assemblies (so every test gets
// its own statics), with its own save file, and drives it with console commands.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Loader;
using System.Text.Json;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public sealed class GameSession
{
    sealed class Context : AssemblyLoadContext
    {
        public Context() : base(true) { }
        protected override Assembly Load(AssemblyName name)
        {
            return name.Name == "Stubs" || name.Name == "Game" || name.Name == "Host" ? LoadFromAssemblyPath(Path.Combine(AppContext.BaseDirectory, name.Name + ".dll")) : null;
        }
    }

    readonly Context context = new Context();
    readonly StringWriter output = new StringWriter();
    public readonly string SavePath = Path.GetTempFileName();

    /// <summary>Starts the game on a new save, or on the given PlayerPrefs values.</summary>
    public GameSession(object save = null, Action<GameSession> beforeStart = null)
    {
        if (save == null) File.Delete(SavePath);
        else File.WriteAllText(SavePath, JsonSerializer.Serialize(save));
        Environment.SetEnvironmentVariable("PLAYERPREFS", SavePath);
        beforeStart?.Invoke(this);
        Type("Program").GetMethod("Start").Invoke(null, new object[] { output });
    }

    public Type Type(string name)
    {
        return new[] { "Game", "Stubs", "Host" }.Select(a => context.LoadFromAssemblyName(new AssemblyName(a)).GetType(name)).First(t => t != null);
    }

    /// <summary>The static Instance of a class (a field, or a property of its singleton base).</summary>
    public dynamic Instance(string type)
    {
        var t = Type(type);
        const BindingFlags flags = BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy;
        return t.GetProperty("Instance", flags)?.GetValue(null) ?? t.GetField("Instance", flags).GetValue(null);
    }

    public object Enum(string type, string value) { return System.Enum.Parse(Type(type), value); }

    /// <summary>Runs console commands, one a line, and returns what they printed.</summary>
    public string Do(string commands)
    {
        int start = output.GetStringBuilder().Length;
        Type("UnityEngine.Engine").GetMethod("RunConsole").Invoke(null, new object[] { new StringReader(commands), output, true });
        string printed = output.ToString().Substring(start);
        Assert.DoesNotContain("Exception", printed);
        Assert.DoesNotContain("error:", printed);
        return printed;
    }

    public string Log { get { return output.ToString(); } }

    public bool HasQuit { get { return (bool)Type("UnityEngine.Engine").GetProperty("HasQuit").GetValue(null); } }

    /// <summary>Calls a private static method of a game class.</summary>
    public object CallStatic(string type, string method, params object[] args)
    {
        return Type(type).GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)
            .First(m => m.Name == method && m.GetParameters().Select(p => p.ParameterType).SequenceEqual(args.Select(a => a.GetType())))
            .Invoke(null, args);
    }

    /// <summary>The values written to the save file.</summary>
    public Dictionary<string, string> Saved()
    {
        return JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(SavePath));
    }
}
