// Engine stand-in: builds GameObjects from prefab descriptions (plain JSON) and gives each serialized field
// that a prefab or scene would have set in the inspector, and that is still null, a blank object.
//
// A description: { "name": "...", "active": true, "tag": "...", "layer": 0, "rect": true,
//   "position": [x, y, z], "rotation": [x, y, z], "scale": [x, y, z], "size": [w, h],
//   "components": [ { "type": "ClassName", "field": value, ... } ], "children": [ { ... } ] }
// A field that holds an engine object takes a path inside the prefab ("panel/btn_ok", "." for the root) or
// "res:path" for an asset under Resources/; vectors and colours take arrays; enums take their names; null leaves
// the field empty (no placeholder), as a reference left empty in the inspector.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Build parses a description and has BuildObject create the whole hierarchy first. Each
    /// component's JSON is held in pending until every child exists, so paths such as
    /// "panel/btn_ok" can resolve; SetFields and Convert then set the fields, and FillPlaceholders
    /// fills what is still null. leftEmpty records fields set to null on purpose so the filling
    /// skips them. buildDepth lets a prefab built from inside another keep those records until the
    /// outermost Build ends. FindType caches each lookup, including a type that was not found.
    /// </summary>
    public static class Prefabs
    {
        private static readonly Dictionary<string, Type> typeCache = new Dictionary<string, Type>();
        private static readonly HashSet<(object, FieldInfo)> leftEmpty = new HashSet<(object, FieldInfo)>();
        private static int buildDepth;
        private static bool referencesLoaded;

        /// <summary>Stand-in only: builds a scene object from Resources/path.prefab, named as in a scene (no "(Clone)").</summary>
        public static GameObject CreateSceneObject(string path)
        {
            GameObject prefab = Resources.Load<GameObject>(path);
            if (prefab == null)
            {
                throw new ArgumentException("no prefab description Resources/" + path + ".prefab");
            }
            return Cloner.CloneHierarchy(prefab, null, false, false);
        }

        public static Type FindType(string name)
        {
            if (typeCache.TryGetValue(name, out Type cached))
            {
                return cached;
            }
            Type found = null;
            foreach (Assembly assembly in Assemblies())
            {
                found = assembly.GetType(name) ?? assembly.GetTypes().FirstOrDefault(t => t.Name == name && typeof(Object).IsAssignableFrom(t));
                if (found != null)
                {
                    break;
                }
            }
            typeCache[name] = found;
            return found;
        }

        /// <summary>The loaded assemblies, after loading once what they reference (the game's scripts may not be loaded yet).</summary>
        private static Assembly[] Assemblies()
        {
            if (!referencesLoaded)
            {
                referencesLoaded = true;
                foreach (AssemblyName reference in AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => a.GetReferencedAssemblies()).ToList())
                {
                    try
                    {
                        Assembly.Load(reference);
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            return AppDomain.CurrentDomain.GetAssemblies();
        }

        internal static GameObject Build(string json, string defaultName, bool asAsset)
        {
            using (JsonDocument doc = JsonDocument.Parse(json, new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true }))
            {
                var pending = new List<KeyValuePair<Component, JsonElement>>();
                buildDepth++;
                GameObject root = BuildObject(doc.RootElement, defaultName, null, pending);
                foreach (var pair in pending)
                {
                    SetFields(pair.Key, pair.Value, root);
                }
                FillPlaceholders(root);
                if (--buildDepth == 0)
                {
                    leftEmpty.Clear(); // not before: a "res:" prefab built while setting the fields builds inside this one
                }
                return root;
            }
        }

        private static GameObject BuildObject(JsonElement e, string defaultName, Transform parent, List<KeyValuePair<Component, JsonElement>> pending)
        {
            bool rect = e.TryGetProperty("rect", out JsonElement r) && r.GetBoolean();
            var go = new GameObject(Str(e, "name") ?? defaultName, rect ? new[] { typeof(RectTransform) } : new Type[0]);
            go.isAsset = parent == null;
            if (parent != null)
            {
                go.transform.SetParent(parent, false);
            }
            if (e.TryGetProperty("active", out JsonElement active) && !active.GetBoolean())
            {
                go.SetActive(false);
            }
            go.tag = Str(e, "tag") ?? go.tag;
            if (e.TryGetProperty("layer", out JsonElement layer))
            {
                go.layer = layer.GetInt32();
            }
            if (e.TryGetProperty("position", out JsonElement p))
            {
                go.transform.localPosition = (Vector3)Convert(p, typeof(Vector3), null);
            }
            if (e.TryGetProperty("rotation", out JsonElement rot))
            {
                go.transform.localEulerAngles = (Vector3)Convert(rot, typeof(Vector3), null);
            }
            if (e.TryGetProperty("scale", out JsonElement s))
            {
                go.transform.localScale = (Vector3)Convert(s, typeof(Vector3), null);
            }
            if (e.TryGetProperty("size", out JsonElement size) && go.transform is RectTransform rt)
            {
                rt.sizeDelta = (Vector2)Convert(size, typeof(Vector2), null);
            }
            if (e.TryGetProperty("components", out JsonElement comps))
            {
                foreach (JsonElement c in comps.EnumerateArray())
                {
                    string typeName = Str(c, "type");
                    Type type = FindType(typeName) ?? throw new ArgumentException("prefab " + defaultName + ": no component type " + typeName);
                    Component component = go.GetComponent(type) is Component existing && existing.GetType() == type ? existing : go.AddComponentRaw(type);
                    pending.Add(new KeyValuePair<Component, JsonElement>(component, c));
                }
            }
            if (e.TryGetProperty("children", out JsonElement children))
            {
                foreach (JsonElement child in children.EnumerateArray())
                {
                    BuildObject(child, "GameObject", go.transform, pending);
                }
            }
            return go;
        }

        private static string Str(JsonElement e, string key)
        {
            return e.TryGetProperty(key, out JsonElement v) && v.ValueKind == JsonValueKind.String ? v.GetString() : null;
        }

        private static void SetFields(Component component, JsonElement e, GameObject root)
        {
            foreach (JsonProperty property in e.EnumerateObject())
            {
                if (property.Name == "type")
                {
                    continue;
                }
                if (property.Name == "enabled" && component is Behaviour b)
                {
                    b.enabled = property.Value.GetBoolean();
                    continue;
                }
                FieldInfo field = Serialization.FindField(component.GetType(), property.Name);
                if (field != null)
                {
                    if (property.Value.ValueKind == JsonValueKind.Null)
                    {
                        leftEmpty.Add((component, field));
                    }
                    field.SetValue(component, Convert(property.Value, field.FieldType, root));
                    continue;
                }
                PropertyInfo prop = component.GetType().GetProperty(property.Name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (prop == null || !prop.CanWrite)
                {
                    throw new ArgumentException("prefab " + root.name + ": " + component.GetType().Name + " has no field " + property.Name);
                }
                prop.SetValue(component, Convert(property.Value, prop.PropertyType, root));
            }
        }

        private static object Convert(JsonElement v, Type type, GameObject root)
        {
            if (v.ValueKind == JsonValueKind.Null)
            {
                return null;
            }
            if (typeof(Object).IsAssignableFrom(type))
            {
                string path = v.GetString();
                if (path.StartsWith("res:"))
                {
                    return Resources.Load(path.Substring(4), type);
                }
                Transform target = path == "." ? root.transform : root.transform.Find(path) ?? throw new ArgumentException("prefab " + root.name + ": no child " + path);
                return type == typeof(GameObject) ? target.gameObject : (object)target.GetComponent(type);
            }
            if (type.IsEnum)
            {
                return v.ValueKind == JsonValueKind.Number ? Enum.ToObject(type, v.GetInt32()) : Enum.Parse(type, v.GetString());
            }
            if (type == typeof(string))
            {
                return v.GetString();
            }
            if (type == typeof(bool))
            {
                return v.GetBoolean();
            }
            if (type.IsPrimitive || type == typeof(decimal))
            {
                return System.Convert.ChangeType(v.GetDouble(), type);
            }
            if (type == typeof(Vector2) || type == typeof(Vector3) || type == typeof(Color))
            {
                float[] n = v.EnumerateArray().Select(x => (float)x.GetDouble()).ToArray();
                float At(int i, float d) => i < n.Length ? n[i] : d;
                if (type == typeof(Vector2))
                {
                    return new Vector2(At(0, 0f), At(1, 0f));
                }
                return type == typeof(Vector3) ? (object)new Vector3(At(0, 0f), At(1, 0f), At(2, 0f)) : new Color(At(0, 0f), At(1, 0f), At(2, 0f), At(3, 1f));
            }
            if (type.IsArray)
            {
                Type element = type.GetElementType();
                object[] items = v.EnumerateArray().Select(x => Convert(x, element, root)).ToArray();
                Array array = Array.CreateInstance(element, items.Length);
                for (int i = 0; i < items.Length; i++)
                {
                    array.SetValue(items[i], i);
                }
                return array;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (JsonElement x in v.EnumerateArray())
                {
                    list.Add(Convert(x, type.GetGenericArguments()[0], root));
                }
                return list;
            }
            object value = Activator.CreateInstance(type, true);
            foreach (JsonProperty property in v.EnumerateObject())
            {
                FieldInfo field = Serialization.FindField(type, property.Name) ?? throw new ArgumentException(type.Name + " has no field " + property.Name);
                field.SetValue(value, Convert(property.Value, field.FieldType, root));
            }
            return value;
        }

        /// <summary>
        /// Gives every serialized field of a hierarchy's components that is still null (and not hidden from the inspector)
        /// what the inspector would have set: a child GameObject named after the field carrying the component, a blank asset, an empty array or list,
        /// an empty string, a new [Serializable] object. Game code's own AddComponent gets none of this.
        /// </summary>
        public static void FillPlaceholders(GameObject root)
        {
            FillPlaceholders(root, 0);
        }

        private static void FillPlaceholders(GameObject go, int depth)
        {
            List<Transform> children = go.transform.children.ToList(); // placeholders made below are filled where made, a level deeper
            foreach (Component component in go.components.ToList())
            {
                FillObject(component, component.transform, depth);
            }
            foreach (Transform child in children)
            {
                FillPlaceholders(child.gameObject, depth);
            }
        }

        private static void FillObject(object target, Transform owner, int depth)
        {
            foreach (FieldInfo field in Serialization.SerializedFields(target.GetType()))
            {
                object current = field.GetValue(target);
                // Nesting stops at depth 4 here. Unity's serializer goes on to a depth limit of
                // 10.
                if (current != null && !(current is Object) && !(current is string) && Serialization.IsSerializableClass(field.FieldType) && depth < 4)
                {
                    FillObject(current, owner, depth + 1); // a [Serializable] object the script made: its own null fields are filled as Unity's serializer fills them
                }
                // Fields marked HideInInspector are skipped here. Unity still serializes them, so
                // a null string, array or list among them would become empty there.
                if (current != null || field.DeclaringType.Assembly == typeof(Object).Assembly || field.IsDefined(typeof(HideInInspector), true) || leftEmpty.Contains((target, field)))
                {
                    continue;
                }
                object value = Blank(field, owner, depth);
                if (value != null)
                {
                    field.SetValue(target, value);
                }
            }
        }

        private static object Blank(FieldInfo field, Transform owner, int depth)
        {
            Type type = field.FieldType;
            if (type == typeof(string))
            {
                return "";
            }
            if (type.IsArray)
            {
                return Array.CreateInstance(type.GetElementType(), 0);
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                return Activator.CreateInstance(type);
            }
            // A null GameObject or Component field gets a new child object named after the field,
            // with that component added. In Unity, a reference left unassigned stays null.
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                if (depth >= 4 || type.IsAbstract || type.IsInterface)
                {
                    return null;
                }
                var child = new GameObject(field.Name);
                child.transform.SetParent(owner, false);
                if (type == typeof(GameObject))
                {
                    return child;
                }
                Component component = child.AddComponentRaw(type);
                FillPlaceholders(child, depth + 1);
                return component;
            }
            if (typeof(Object).IsAssignableFrom(type))
            {
                return type.IsAbstract ? null : Resources.Placeholder(type, field.Name);
            }
            if (Serialization.IsSerializableClass(type) && depth < 4)
            {
                object value = Activator.CreateInstance(type, true);
                FillObject(value, owner, depth + 1);
                return value;
            }
            return null;
        }
    }
}
