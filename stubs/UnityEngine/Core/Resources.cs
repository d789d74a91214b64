// Stand-in for UnityEngine.Resources, TextAsset and AssetBundle, reading the shipped data folder
// (Application.dataPath, 002_Match3Engine/Assets by default). Conventions:
// - An asset path is project-relative ("Assets/SettingsBundles/Foo.asset"); Resources.Load("X/Y") looks for
//   Assets/Resources/X/Y.* (any extension).
// - .txt/.json/.xml/.bytes/.csv/.html files load as TextAsset. A ScriptableObject asset is a JSON file whose
//   "m_Script" key names the class (full name; optional when the requested type is concrete) and whose other keys
//   are its fields, filled by JsonUtility.FromJsonOverwrite into a CreateInstance of that class.
// - A prefab or other object that has no file form is registered by the host: Resources.RegisterAsset(path, build).
//   GameObjects made inside the builder are assets (outside every scene, no lifecycle) until Instantiate copies them.
// - Other asset types load as an empty instance of the requested type, named after the file.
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
        // Host API: an asset with no file form (a prefab), built once on first load.
        public static void RegisterAsset(string path, Func<Object> build)
        {
            AssetFiles.s_Builders[AssetFiles.Key(path)] = build;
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
        internal static readonly Dictionary<string, Func<Object>> s_Builders = new Dictionary<string, Func<Object>>();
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
            Func<Object> builder;
            if (s_Builders.TryGetValue(key, out builder))
            {
                s_BuildingAsset++;
                try
                {
                    built = builder();
                }
                finally
                {
                    s_BuildingAsset--;
                }
                s_Built[key] = built;
                return Pick(built, type);
            }
            string file = FindFile(assetPath);
            return file == null ? null : LoadFile(file, type);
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
            else if (!type.IsAbstract && type != typeof(Object) && !typeof(Component).IsAssignableFrom(type) && type != typeof(GameObject))
            {
                asset = (Object)ObjectCopier.CreateLike(type);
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
                soType = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(script)).FirstOrDefault(t => t != null);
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
