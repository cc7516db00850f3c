// Stand-in for Unity's prefab instantiation: builds a GameObject tree from the plain JSON of a
// Resources/*.prefab file, then binds the public reference fields that are still null to the
// descendants named like them, making a blank child of that name where there is none.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Loader;
using System.Text.Json;

namespace UnityEngine
{
    internal static class Prefab
    {
        internal static int building;
        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

        internal static GameObject Build(string json, string rootName)
        {
            building++;
            var setFields = new HashSet<(Component, string)>();
            GameObject root;
            try
            {
                root = Node(JsonDocument.Parse(json).RootElement, rootName, null, setFields);
                var queue = new Queue<Component>(root.transform.Subtree().SelectMany(t => t.gameObject.components));
                while (queue.Count > 0)
                {
                    var c = queue.Dequeue();
                    foreach (var f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
                        if (!setFields.Contains((c, f.Name)) && f.GetCustomAttribute<HideInInspector>() == null && f.GetValue(c) == null)
                            Bind(c, f, queue);
                }
            }
            finally { building--; }
            if (root.activeInHierarchy) root.ChangeActive(true);
            return root;
        }

        static GameObject Node(JsonElement node, string name, Transform parent, HashSet<(Component, string)> setFields)
        {
            var go = new GameObject(node.TryGetProperty("name", out var n) ? n.GetString() : name);
            if (parent != null) go.transform.SetParent(parent);
            if (node.TryGetProperty("layer", out var layer)) go.layer = layer.GetInt32();
            if (node.TryGetProperty("active", out var active)) go.SetActive(active.GetBoolean());
            if (node.TryGetProperty("components", out var comps))
                foreach (var cj in comps.EnumerateArray())
                {
                    var c = go.AddComponent(FindType(cj.GetProperty("type").GetString()));
                    foreach (var p in cj.EnumerateObject().Where(p => p.Name != "type"))
                    {
                        // GetField finds only public fields, and an unknown field name throws.
                        // Unity also fills private fields marked SerializeField and skips
                        // serialized names it does not recognise.
                        var f = c.GetType().GetField(p.Name) ?? throw new ArgumentException(c.GetType().Name + " has no field " + p.Name);
                        f.SetValue(c, Value(p.Value, f.FieldType));
                        setFields.Add((c, p.Name));
                    }
                }
            if (node.TryGetProperty("children", out var children))
                foreach (var cj in children.EnumerateArray()) Node(cj, "GameObject", go.transform, setFields);
            return go;
        }

        static object Value(JsonElement v, Type t)
        {
            if (v.ValueKind == JsonValueKind.Null) return null;
            if (t.IsEnum) return Enum.Parse(t, v.GetString());
            if (t == typeof(string)) return v.GetString();
            if (t == typeof(bool)) return v.GetBoolean();
            if (t == typeof(Vector3)) { var a = v.EnumerateArray().Select(e => e.GetSingle()).ToArray(); return new Vector3(a[0], a[1], a[2]); }
            if (t == typeof(Color)) { var a = v.EnumerateArray().Select(e => e.GetSingle()).ToArray(); return new Color(a[0], a[1], a[2], a[3]); }
            return Convert.ChangeType(v.GetDouble(), t);
        }

        internal static Type FindType(string name)
        {
            if (!types.TryGetValue(name, out var t))
                types[name] = t = AssemblyLoadContext.GetLoadContext(typeof(Prefab).Assembly).Assemblies.SelectMany(a => a.GetTypes()).FirstOrDefault(x => x.Name == name && typeof(Component).IsAssignableFrom(x))
                    ?? throw new ArgumentException("no component type " + name);
            return t;
        }

        static bool IsReference(Type t) { return t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t); }

        static void Bind(Component owner, FieldInfo f, Queue<Component> queue)
        {
            var type = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType;
            if (!IsReference(type)) return;
            var holder = owner.transform.Subtree().Skip(1).FirstOrDefault(t => t.name == f.Name);
            if (holder == null)
            {
                holder = new GameObject(f.Name).transform;
                holder.SetParent(owner.transform);
            }
            if (f.FieldType.IsArray)
            {
                var slots = holder.children.Select(c => Carry(c.gameObject, type, queue)).ToArray();
                var arr = Array.CreateInstance(type, slots.Length);
                Array.Copy(slots, arr, slots.Length);
                f.SetValue(owner, arr);
            }
            else f.SetValue(owner, Carry(holder.gameObject, type, queue));
        }

        /// <summary>The object itself, or its component of that type, added (and queued for binding) if missing.</summary>
        static object Carry(GameObject go, Type type, Queue<Component> queue)
        {
            if (type == typeof(GameObject)) return go;
            var c = go.GetComponent(type);
            if (c != null) return c;
            int before = go.components.Count;
            c = go.AddComponent(type);
            foreach (var added in go.components.Skip(before)) queue.Enqueue(added);
            return c;
        }
    }
}
