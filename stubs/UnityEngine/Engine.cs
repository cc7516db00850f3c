// Not Unity API: the stand-in player that does Unity's part for the host and the tests. It loads
// scenes registered as builder methods, runs frames (Start, Update, coroutines, Invoke), feeds
// Input, prints the screen (one line per active object) and reads console commands.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
    public static class Engine
    {
        internal sealed class Pending { internal MonoBehaviour owner; internal string method; internal float time; }

        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<Behaviour> behaviours = new List<Behaviour>();
        internal static readonly List<Coroutine> routines = new List<Coroutine>();
        internal static readonly List<Pending> invokes = new List<Pending>();
        internal static string pendingScene;
        internal static bool quitRequested;
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        static readonly object endOfFrame = new object();
        static int frameCount;

        public const float FrameTime = 1f / 60f;
        public static TextWriter Out = Console.Out;
        public static bool HasQuit { get; private set; }

        public static void RegisterScene(string sceneName, Action build) { scenes[sceneName] = build; }

        /// <summary>Destroys the scene's objects (not those kept by DontDestroyOnLoad) and builds the named scene.</summary>
        public static void LoadScene(string sceneName)
        {
            pendingScene = null;
            foreach (var go in roots.Where(r => !r.keep).ToList()) Object.Destroy(go);
            scenes[sceneName]();
        }

        public static void Frame()
        {
            frameCount++;
            // Every frame advances time by exactly 1/60 s, whereas Unity's Time.deltaTime is the
            // measured length of the last frame.
            Time.deltaTime = FrameTime;
            Time.time += FrameTime;
            var live = behaviours.Where(b => !b.destroyed).ToList();
            foreach (var b in live)
                if (!b.started && Running(b)) { b.started = true; Call(b, "Start"); }
            foreach (var b in live)
                if (b.started && Running(b)) Call(b, "Update");
            foreach (var co in routines.Where(c => c.waitFor == null && c.frame <= frameCount).ToList())
                Step(co);
            foreach (var i in invokes.Where(i => i.time <= Time.time + 1e-4f).ToList())
            {
                invokes.Remove(i);
                if (i.owner && i.owner.gameObject.activeInHierarchy) Call(i.owner, i.method);
            }
            foreach (var co in routines.Where(c => c.waitFor == endOfFrame).ToList()) Step(co);
            routines.RemoveAll(c => c.owner.destroyed);
            behaviours.RemoveAll(b => b.destroyed);
            if (pendingScene != null) LoadScene(pendingScene);
            Input.down.Clear();
            Input.mouseDelta = Vector3.zero;
        }

        static bool Running(Behaviour b) { return b.gameObject.activeInHierarchy; }

        public static void Run(float seconds)
        {
            for (int i = 0; i < Mathf.RoundToInt(seconds / FrameTime); i++) Frame();
        }

        public static void PressKey(KeyCode key) { Input.down.Add(key); Frame(); }

        /// <summary>Holds mouse button 0 and moves the mouse by (dx, dy) over ten frames, then lets go.</summary>
        public static void Drag(float dx, float dy)
        {
            Input.button0 = true;
            for (int i = 0; i < 10; i++)
            {
                Input.mouseDelta = new Vector3(dx / 10, dy / 10, 0);
                Input.mousePosition += Input.mouseDelta;
                Frame();
            }
            Input.button0 = false;
            Frame();
        }

        /// <summary>Sends OnApplicationQuit and then writes PlayerPrefs, as Unity does when the player closes.</summary>
        public static void Quit()
        {
            HasQuit = true;
            foreach (var b in behaviours.Where(b => !b.destroyed).ToList()) Call(b, "OnApplicationQuit");
            PlayerPrefs.Save();
        }

        internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { routine = routine, owner = owner };
            routines.Add(co);
            Step(co);
            return co;
        }

        static void Step(Coroutine co)
        {
            bool more;
            try { more = co.routine.MoveNext(); }
            catch (Exception e) { Report(e, co.owner.GetType().Name + " coroutine"); more = false; }
            if (!more) { routines.Remove(co); return; }
            var current = co.routine.Current;
            co.waitFor = current is WaitForEndOfFrame ? endOfFrame : current;
            co.frame = frameCount + 1;
        }

        internal static void StopRoutines(Behaviour owner) { routines.RemoveAll(c => c.owner == owner); }

        internal static MethodInfo FindMethod(Type type, string name, int argc)
        {
            if (methods.TryGetValue((type, name, argc), out var m)) return m;
            for (var t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == argc);
            return methods[(type, name, argc)] = m;
        }

        /// <summary>Calls a message on a component if it has it (with the argument where the method takes one).</summary>
        internal static bool Call(Component c, string method, object arg = null)
        {
            var m = (arg != null ? FindMethod(c.GetType(), method, 1) : null) ?? FindMethod(c.GetType(), method, 0);
            if (m == null) return false;
            try
            {
                // The argument is converted to the parameter's type, so a console word "3" reaches
                // an int parameter as 3; Unity's SendMessage passes the value without converting
                // it.
                object[] args = m.GetParameters().Length == 0 ? null : new[] { Convert.ChangeType(arg, m.GetParameters()[0].ParameterType, CultureInfo.InvariantCulture) };
                m.Invoke(c, args);
            }
            catch (TargetInvocationException e) { Report(e.InnerException, c.GetType().Name + "." + method); }
            return true;
        }

        static void Report(Exception e, string where) { Out.WriteLine("Exception in " + where + ": " + e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace); }

        /// <summary>The screen: one line per active object, indented by depth; or the subtree at path.</summary>
        public static string Screen(string path = null)
        {
            var sb = new StringBuilder();
            var top = path == null ? roots.Where(r => r.activeInHierarchy && !r.hidden).Select(r => r.transform) : new[] { Find(path) }.Where(t => t != null);
            foreach (var t in top.ToList()) Print(t, 0, sb);
            return sb.ToString();
        }

        static void Print(Transform t, int depth, StringBuilder sb)
        {
            var go = t.gameObject;
            sb.Append(' ', depth * 2).Append(go.name);
            if (go.layer != 0) sb.Append(" [layer ").Append(go.layer).Append(']');
            if (t.localScale != Vector3.one) sb.Append(" scale=").Append(t.localScale);
            if (t.localEulerAngles != Vector3.zero) sb.Append(" rot=").Append(t.localEulerAngles);
            foreach (var d in go.components.Select(c => c.Describe()).Where(d => d != null)) sb.Append(' ').Append(d);
            sb.Append('\n');
            foreach (var c in t.children.Where(c => c.gameObject.activeSelf).ToList()) Print(c, depth + 1, sb);
        }

        /// <summary>The first active object matching a path of names joined by '/' (a name also matches itself plus a pool number, e.g. GunItem003).</summary>
        public static Transform Find(string path)
        {
            var names = path.Split('/');
            return Match(roots.Where(r => r.activeInHierarchy).SelectMany(r => r.transform.Subtree(true)), names, 0);
        }

        static Transform Match(IEnumerable<Transform> candidates, string[] names, int i)
        {
            foreach (var t in candidates.Where(t => Named(t.name, names[i])))
            {
                if (i == names.Length - 1) return t;
                var found = Match(t.Subtree(true).Skip(1), names, i + 1);
                if (found != null) return found;
            }
            return null;
        }

        static bool Named(string name, string wanted)
        {
            return name == wanted || (name.StartsWith(wanted) && name.Length > wanted.Length && name.Substring(wanted.Length).All(char.IsDigit));
        }

        /// <summary>Reads commands, one a line, until quit or the end of input; each is followed by a frame.</summary>
        public static void RunConsole(TextReader input, TextWriter output, bool echo)
        {
            Out = output;
            string line;
            while (!HasQuit && (line = input.ReadLine()) != null)
            {
                var w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
                if (w.Length == 0) continue;
                if (echo) output.WriteLine("> " + line.Trim());
                try { Command(w); }
                catch (Exception e) { output.WriteLine("error: " + e.Message); }
                if (quitRequested && !HasQuit) Quit();
                output.Flush();
            }
        }

        static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

        static GameObject Target(string path)
        {
            return (Find(path) ?? throw new ArgumentException("no active object at " + path)).gameObject;
        }

        static void Command(string[] w)
        {
            switch (w[0])
            {
                case "show":
                    Out.Write(Screen(w.Length > 1 ? w[1] : null));
                    Frame();
                    break;
                case "send":
                    Target(w[1]).SendMessage(w[2], w.Length > 3 ? w[3] : null);
                    Frame();
                    break;
                case "key": PressKey((KeyCode)Enum.Parse(typeof(KeyCode), w[1])); break;
                case "drag":
                    // tk2d sends the press to the item under the pointer while button 0 is held.
                    Input.button0 = true;
                    if (w.Length > 4) Target(w[3]).SendMessage(w[4], null);
                    Drag(Number(w[1]), Number(w[2]));
                    break;
                case "wait": Run(Number(w[1])); break;
                case "scene": LoadScene(w[1]); Frame(); break;
                case "quit": Quit(); break;
                default: Out.WriteLine("commands: show [path] | send <path> <Method> [arg] | key <KeyCode> | drag <dx> <dy> [path Method] | wait <seconds> | scene <name> | quit"); break;
            }
        }
    }
}
