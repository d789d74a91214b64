// Stand-in for UnityEngine.Resources, TextAsset and AssetBundle, reading the shipped data folder
// (Application.dataPath, 002_Match3Engine/Assets by default). Conventions:
// - An asset path is project-relative ("Assets/SettingsBundles/Foo.asset"); Resources.Load("X/Y") looks for
//   Assets/Resources/X/Y.* (any extension).
// - .txt/.json/.xml/.bytes/.csv/.html files load as TextAsset. A ScriptableObject asset is a JSON file whose
//   "m_Script" key names the class (full name; optional when the requested type is concrete) and whose other keys
//   are its fields, filled by JsonUtility.FromJsonOverwrite into a CreateInstance of that class.
// - A prefab (.prefab) is a JSON tree of objects: {"name", "active" (default true), "components": [{"m_Script": class,
//   its serialized fields...}], "children": [...]}. A reference in it is a string: an asset path ("Assets/...") or the
//   path of an object of the same prefab ("" its root, "A/B" below it), taking that object's component of the field's type.
//   Its GameObjects are assets (outside every scene, no lifecycle) until Instantiate copies them.
// - A Sprite loads from an image with a texture of the image's size (a PNG's header; the pixels read as clear).
// - Other asset types load as an empty instance of the requested type, named after the file; an .anim file (an
//   AnimationClip) is JSON holding its serialized values ("length").
// - An asset bundle is a text file listing its asset paths, one a line (a folder path ending in '/' lists the
//   folder's assets); its assets are read as above.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly byte[] m_Bytes;

        public TextAsset() : this("")
        {
        }

        public TextAsset(string text)
        {
            m_Bytes = Encoding.UTF8.GetBytes(text);
        }

        internal TextAsset(byte[] bytes)
        {
            m_Bytes = bytes;
        }

        public string text
        {
            get { return Encoding.UTF8.GetString(m_Bytes); }
        }

        public byte[] bytes
        {
            get { return m_Bytes; }
        }

        public override string ToString()
        {
            return text;
        }
    }

    public static class Resources
    {
        // Host API: an asset by its project path, as a scene's reference to it is resolved.
        public static T LoadAssetAtPath<T>(string assetPath) where T : Object
        {
            return (T)AssetFiles.Load(assetPath, typeof(T));
        }

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return (T)Load(path, typeof(T));
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            return AssetFiles.Load("Assets/Resources/" + path, systemTypeInstance);
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            string dir = AssetFiles.FullPath("Assets/Resources/" + path);
            if (!Directory.Exists(dir))
            {
                return new T[0];
            }
            return Directory.GetFiles(dir).Where(f => !f.EndsWith(".meta")).OrderBy(f => f, StringComparer.Ordinal)
                .Select(f => AssetFiles.Load("Assets/Resources/" + path + "/" + Path.GetFileNameWithoutExtension(f), typeof(T)) as T)
                .Where(a => a != null).ToArray();
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            var op = new AsyncOperation();
            op.Complete();
            return op;
        }

        public static void UnloadAsset(Object assetToUnload)
        {
        }
    }

    static class AssetFiles
    {
        static readonly Dictionary<string, Object> s_Built = new Dictionary<string, Object>();
        static readonly string[] s_TextExtensions = { ".txt", ".json", ".xml", ".bytes", ".csv", ".html", ".htm", ".yaml" };
        internal static int s_BuildingAsset;

        // "Assets/X/Y.ext" -> "assets/x/y": Unity's asset names ignore case; Resources paths carry no extension.
        internal static string Key(string path)
        {
            path = path.Replace('\\', '/');
            int dot = path.LastIndexOf('.');
            if (dot > path.LastIndexOf('/'))
            {
                path = path.Substring(0, dot);
            }
            return path.ToLowerInvariant();
        }

        internal static string FullPath(string assetPath)
        {
            string rel = assetPath.Replace('\\', '/');
            if (rel.StartsWith("Assets/", StringComparison.OrdinalIgnoreCase))
            {
                rel = rel.Substring("Assets/".Length);
            }
            return Path.Combine(Application.dataPath, rel);
        }

        // The file for an asset path with or without its extension.
        static string FindFile(string assetPath)
        {
            string full = FullPath(assetPath);
            if (File.Exists(full))
            {
                return full;
            }
            string dir = Path.GetDirectoryName(full);
            if (!Directory.Exists(dir))
            {
                return null;
            }
            string name = Path.GetFileName(full);
            return Directory.GetFiles(dir).Where(f => !f.EndsWith(".meta"))
                .FirstOrDefault(f => string.Equals(Path.GetFileNameWithoutExtension(f), name, StringComparison.OrdinalIgnoreCase));
        }

        internal static Object Load(string assetPath, Type type)
        {
            string key = Key(assetPath);
            Object built;
            if (s_Built.TryGetValue(key, out built) && built)
            {
                return Pick(built, type);
            }
            string file = FindFile(assetPath);
            if (file != null && file.EndsWith(".prefab", StringComparison.OrdinalIgnoreCase))
            {
                s_BuildingAsset++;
                try
                {
                    built = LoadPrefab(JObject.Parse(File.ReadAllText(file)), Path.GetFileNameWithoutExtension(file));
                }
                finally
                {
                    s_BuildingAsset--;
                }
                s_Built[key] = built;
                return Pick(built, type);
            }
            return file == null ? null : LoadFile(file, type);
        }

        // The prefab being read: references that are not asset paths point into it.
        [ThreadStatic] internal static GameObject s_Prefab;

        static GameObject LoadPrefab(JObject data, string name)
        {
            var fields = new List<KeyValuePair<Component, JObject>>();
            GameObject root = BuildObject(data, null, name, fields);
            GameObject outer = s_Prefab;
            s_Prefab = root;
            try
            {
                foreach (var pair in fields)
                {
                    JsonUtility.FromJsonOverwrite(pair.Value.ToString(), pair.Key);
                }
            }
            finally
            {
                s_Prefab = outer;
            }
            return root;
        }

        static GameObject BuildObject(JObject data, Transform parent, string name, List<KeyValuePair<Component, JObject>> fields)
        {
            var components = (data["components"] as JArray ?? new JArray()).Cast<JObject>().ToArray();
            bool rect = components.Any(c => (string)c["m_Script"] == "UnityEngine.RectTransform") || parent is RectTransform;
            var go = new GameObject((string)data["name"] ?? name, rect);
            go.m_ActiveSelf = (bool?)data["active"] ?? true;
            go.transform.SetParent(parent, false);
            foreach (JObject c in components)
            {
                Type t = FindType((string)c["m_Script"]);
                if (t == null)
                {
                    Debug.LogError("The prefab " + name + "'s script '" + c["m_Script"] + "' is missing.");
                    continue;
                }
                Component added = go.GetComponent(t) != null && typeof(Transform).IsAssignableFrom(t) ? go.transform : go.AddComponent(t);
                var values = (JObject)c.DeepClone();
                values.Remove("m_Script");
                fields.Add(new KeyValuePair<Component, JObject>(added, values));
            }
            foreach (JObject child in (data["children"] as JArray ?? new JArray()).Cast<JObject>())
            {
                BuildObject(child, go.transform, "GameObject", fields);
            }
            return go;
        }

        // A prefab's reference to an object of its own.
        internal static Object FindInPrefab(string path, Type type)
        {
            Transform t = path.Length == 0 ? s_Prefab.transform : s_Prefab.transform.Find(path);
            if (t == null)
            {
                Debug.LogError("The prefab " + s_Prefab.name + " holds no '" + path + "'.");
                return null;
            }
            return type == typeof(GameObject) || type == typeof(Object) ? t.gameObject : t.GetComponent(type);
        }

        static readonly Dictionary<string, Type> s_Types = new Dictionary<string, Type>();

        // A class by its full name.
        internal static Type FindType(string name)
        {
            Type t;
            if (name != null && !s_Types.TryGetValue(name, out t))
            {
                s_Types[name] = t = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(name)).FirstOrDefault(x => x != null);
            }
            return name == null ? null : s_Types[name];
        }

        static Object Pick(Object asset, Type type)
        {
            if (type.IsInstanceOfType(asset))
            {
                return asset;
            }
            var go = asset as GameObject;
            return go != null && typeof(Component).IsAssignableFrom(type) ? go.GetComponent(type) : null;
        }

        internal static Object LoadFile(string file, Type type)
        {
            string ext = Path.GetExtension(file).ToLowerInvariant();
            string name = Path.GetFileNameWithoutExtension(file);
            Object asset = null;
            if (s_TextExtensions.Contains(ext) && type.IsAssignableFrom(typeof(TextAsset)))
            {
                asset = new TextAsset(File.ReadAllBytes(file));
            }
            else if (ext == ".asset" || typeof(ScriptableObject).IsAssignableFrom(type))
            {
                asset = LoadScriptableObject(File.ReadAllText(file), type);
            }
            else if (type == typeof(Sprite))
            {
                // A sprite imported from an image: its texture has the image's size, the whole image its rect.
                var texture = new Texture2D(1, 1) { name = name };
                texture.LoadImage(File.ReadAllBytes(file));
                asset = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
            }
            else if (!type.IsAbstract && type != typeof(Object) && !typeof(Component).IsAssignableFrom(type) && type != typeof(GameObject))
            {
                asset = (Object)ObjectCopier.CreateLike(type);
                // An asset with a JSON form (an .anim clip's length) holds its serialized values.
                if (ext == ".anim")
                {
                    JsonUtility.FromJsonOverwrite(File.ReadAllText(file), asset);
                }
            }
            if (asset != null)
            {
                asset.name = name;
            }
            return asset;
        }

        static Object LoadScriptableObject(string json, Type type)
        {
            JObject data = JObject.Parse(json);
            Type soType = type;
            string script = (string)data["m_Script"];
            if (script != null)
            {
                soType = FindType(script);
                if (soType == null)
                {
                    Debug.LogError("The asset's script '" + script + "' is missing.");
                    return null;
                }
            }
            if (!typeof(ScriptableObject).IsAssignableFrom(soType) || soType.IsAbstract || !type.IsAssignableFrom(soType))
            {
                return null;
            }
            data.Remove("m_Script");
            var so = (ScriptableObject)ObjectCopier.CreateLike(soType);
            JsonUtility.FromJsonOverwrite(data.ToString(), so);
            ObjectCopier.InitSerialized(so, 0);
            so.Loaded();
            return so;
        }
    }

    public class AssetBundle : Object
    {
        readonly string[] m_AssetNames;

        AssetBundle(string manifest)
        {
            m_AssetNames = manifest.Split('\n').Select(l => l.Trim()).Where(l => l.Length > 0).SelectMany(Expand).ToArray();
        }

        // A line ending in '/' names every asset in that folder and below it.
        static IEnumerable<string> Expand(string line)
        {
            if (!line.EndsWith("/"))
            {
                return new[] { line };
            }
            string folder = AssetFiles.FullPath(line);
            if (!Directory.Exists(folder))
            {
                return Enumerable.Empty<string>();
            }
            return Directory.GetFiles(folder, "*", SearchOption.AllDirectories).Where(f => !f.EndsWith(".meta"))
                .Select(f => line + Path.GetRelativePath(folder, f).Replace('\\', '/'));
        }

        public static AssetBundle LoadFromMemory(byte[] binary)
        {
            return new AssetBundle(Encoding.UTF8.GetString(binary));
        }

        string Find(string name)
        {
            string key = AssetFiles.Key(name);
            return m_AssetNames.FirstOrDefault(n => AssetFiles.Key(n) == key)
                ?? m_AssetNames.FirstOrDefault(n => Path.GetFileNameWithoutExtension(n).Equals(name, StringComparison.OrdinalIgnoreCase));
        }

        public T LoadAsset<T>(string name) where T : Object
        {
            return (T)LoadAsset(name, typeof(T));
        }

        public Object LoadAsset(string name, Type type)
        {
            string path = Find(name);
            return path == null ? null : AssetFiles.Load(path, type);
        }

        public void Unload(bool unloadAllLoadedObjects)
        {
            m_Destroyed = true;
        }
    }
}
