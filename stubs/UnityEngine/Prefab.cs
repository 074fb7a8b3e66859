// Stand-in for Unity's prefab assets: reads a .prefab text file, one line an object:
// `<path> <Component>[:field=value;field=value] ...`, `.` the root, a leading `!` for an
// inactive object, vectors as `x,y,z`, lines starting with `#` are comments.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Prefab
    {
        private static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

        internal static GameObject Parse(string name, string[] lines)
        {
            GameObject root = new GameObject(name, false, true);
            foreach (string raw in lines)
            {
                string line = raw.Trim();
                if (line.Length == 0 || line.StartsWith("#")) continue;
                string[] tokens = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                string path = tokens[0];
                bool inactive = path.StartsWith("!");
                if (inactive) path = path.Substring(1);
                GameObject go = path == "." ? root : Child(root, path);
                go.activeSelfValue = !inactive;
                foreach (string token in tokens.Skip(1)) AddComponent(go, token);
            }
            return root;
        }

        private static GameObject Child(GameObject root, string path)
        {
            Transform current = root.transform;
            foreach (string part in path.Split('/'))
            {
                Transform next = current.Find(part);
                if (next == null)
                {
                    next = new GameObject(part, current is RectTransform, true).transform;
                    next.SetParent(current, false);
                }
                current = next;
            }
            return current.gameObject;
        }

        private static void AddComponent(GameObject go, string token)
        {
            int colon = token.IndexOf(':');
            string typeName = colon < 0 ? token : token.Substring(0, colon);
            Component c = go.GetComponent(TypeOf(typeName)) ?? go.AddComponent(TypeOf(typeName));
            if (colon < 0) return;
            foreach (string pair in token.Substring(colon + 1).Split(';'))
            {
                string[] kv = pair.Split('=', 2);
                object target = kv[0] == "localPosition" || kv[0] == "localScale" || kv[0] == "sizeDelta" ? go.transform : c;
                // Any field, private ones included, can be set from the file, whereas Unity's
                // serialization fills only public fields and those marked SerializeField.
                FieldInfo field = target.GetType().GetField(kv[0], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (field != null) { field.SetValue(target, Value(field.FieldType, kv[1])); continue; }
                PropertyInfo prop = target.GetType().GetProperty(kv[0]);
                if (prop == null) throw new FormatException("prefab: no member " + kv[0] + " on " + typeName);
                prop.SetValue(target, Value(prop.PropertyType, kv[1]));
            }
        }

        private static object Value(Type type, string text)
        {
            if (type == typeof(string)) return text;
            float[] n = text.Split(',').Select(s => float.Parse(s, CultureInfo.InvariantCulture)).ToArray();
            if (type == typeof(Vector3)) return new Vector3(n[0], n[1], n[2]);
            if (type == typeof(Vector2)) return new Vector2(n[0], n[1]);
            if (type == typeof(bool)) return n[0] != 0;
            return Convert.ChangeType(n[0], type, CultureInfo.InvariantCulture);
        }

        private static Type TypeOf(string typeName)
        {
            if (types.TryGetValue(typeName, out Type type)) return type;
            type = AppDomain.CurrentDomain.GetAssemblies().SelectMany(Types)
                .FirstOrDefault(t => t.Name == typeName && typeof(Component).IsAssignableFrom(t));
            types[typeName] = type ?? throw new FormatException("prefab: no component " + typeName);
            return type;
        }

        private static Type[] Types(Assembly assembly)
        {
            try { return assembly.GetTypes(); }
            catch (ReflectionTypeLoadException) { return new Type[0]; }
        }
    }
}
