// Stand-in for UnityEngine.Object: identity, destroyed-equals-null, Instantiate (deep copy of a hierarchy), Destroy, Find.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

#pragma warning disable SYSLIB0050 // Unity's serialization rules read [Serializable] and [NonSerialized]

namespace UnityEngine
{
    [Flags]
    public enum HideFlags
    {
        None = 0,
        HideInHierarchy = 1,
        HideInInspector = 2,
        DontSaveInEditor = 4,
        NotEditable = 8,
        DontSaveInBuild = 16,
        DontUnloadUnusedAsset = 32,
        DontSave = 52,
        HideAndDontSave = 61
    }

    public class Object
    {
        static int s_NextId;
        int m_InstanceId;
        string m_Name = "";
        internal bool m_Destroyed;

        public virtual string name
        {
            // A destroyed object still gives its name here, unlike Unity, which throws
            // MissingReferenceException when the name of a destroyed object is read.
            get { return m_Name; }
            set { m_Name = value; }
        }

        public HideFlags hideFlags { get; set; }

        public int GetInstanceID()
        {
            // IDs are handed out on the first call here, counting up from 1, so their order
            // follows the calls and not the creation of the objects; in Unity every object has its
            // ID from the moment it exists.
            return m_InstanceId != 0 ? m_InstanceId : (m_InstanceId = ++s_NextId);
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        public override bool Equals(object other)
        {
            var o = other as Object;
            if (other != null && o == null)
            {
                return false;
            }
            return this == o;
        }

        public override int GetHashCode()
        {
            return GetInstanceID();
        }

        static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.m_Destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn)
            {
                return an && bn;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return !IsNull(o);
        }

        #region Instantiate

        public static Object Instantiate(Object original)
        {
            return ObjectCopier.Copy(original, null, false, null, null);
        }

        public static Object Instantiate(Object original, Transform parent)
        {
            return ObjectCopier.Copy(original, parent, false, null, null);
        }

        public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace)
        {
            return ObjectCopier.Copy(original, parent, instantiateInWorldSpace, null, null);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return ObjectCopier.Copy(original, null, false, position, rotation);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent)
        {
            return ObjectCopier.Copy(original, parent, false, position, rotation);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)ObjectCopier.Copy(original, null, false, null, null);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)ObjectCopier.Copy(original, parent, false, null, null);
        }

        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
        {
            return (T)ObjectCopier.Copy(original, parent, worldPositionStays, null, null);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)ObjectCopier.Copy(original, null, false, position, rotation);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            return (T)ObjectCopier.Copy(original, parent, false, position, rotation);
        }

        #endregion

        #region Destroy

        public static void Destroy(Object obj)
        {
            Destroy(obj, 0f);
        }

        public static void Destroy(Object obj, float t)
        {
            if (obj)
            {
                PlayerLoop.ScheduleDestroy(obj, t);
            }
        }

        public static void DestroyObject(Object obj)
        {
            Destroy(obj);
        }

        public static void DestroyImmediate(Object obj)
        {
            DestroyImmediate(obj, false);
        }

        /// <summary>
        /// allowDestroyingAssets is ignored in this stub, unlike Unity, which refuses to destroy an
        /// asset unless it is true.
        /// </summary>
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
        {
            if (obj)
            {
                obj.DestroyNow();
            }
        }

        internal virtual void DestroyNow()
        {
            m_Destroyed = true;
        }

        public static void DontDestroyOnLoad(Object target)
        {
            // Any object in a hierarchy moves its whole root to the DontDestroyOnLoad scene here,
            // with no warning; Unity warns when the target is not a root GameObject or a component
            // on one.
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go)
            {
                go.transform.root.gameObject.m_Scene = SceneManagement.SceneManager.s_DontDestroyOnLoad;
            }
        }

        #endregion

        #region Find

        public static T FindObjectOfType<T>() where T : Object
        {
            return (T)FindObjectsOfType(typeof(T)).FirstOrDefault();
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return FindObjectsOfType(typeof(T)).Cast<T>().ToArray();
        }

        public static Object[] FindObjectsOfType(Type type)
        {
            var result = new List<Object>();
            foreach (GameObject go in PlayerLoop.s_GameObjects.ToArray())
            {
                if (!go || !go.activeInHierarchy)
                {
                    continue;
                }
                if (type.IsInstanceOfType(go))
                {
                    result.Add(go);
                }
                foreach (Component c in go.m_Components)
                {
                    if (type.IsInstanceOfType(c) && (!(c is Behaviour b) || b.enabled))
                    {
                        result.Add(c);
                    }
                }
            }
            return result.ToArray();
        }

        #endregion
    }

    // Instantiate: copies the GameObject tree and its components; serialized fields (Unity's rules) are copied by value,
    // references to objects inside the copied tree are pointed at their copies.
    static class ObjectCopier
    {
        internal static Object Copy(Object original, Transform parent, bool worldStays, Vector3? position, Quaternion? rotation)
        {
            if (!original)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            var map = new Dictionary<Object, Object>();
            GameObject srcRoot = original as GameObject ?? (original as Component)?.gameObject;
            if (srcRoot == null)
            {
                Object copy = (Object)CreateLike(original.GetType());
                map[original] = copy;
                CopyFields(original, copy, map);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            GameObject root = CloneTree(srcRoot, map);
            root.name = srcRoot.name + "(Clone)";
            foreach (var pair in map.ToArray())
            {
                if (pair.Key is Component && !(pair.Key is Transform))
                {
                    CopyFields(pair.Key, pair.Value, map);
                }
            }
            Transform t = root.transform;
            if (position.HasValue)
            {
                t.SetParent(parent, false);
                t.position = position.Value;
                t.rotation = rotation.Value;
            }
            else
            {
                // Only the world position and rotation are carried over here; Unity keeps the
                // world scale too, as far as the parent's transform allows.
                if (parent != null && worldStays)
                {
                    Vector3 p = srcRoot.transform.position;
                    Quaternion r = srcRoot.transform.rotation;
                    t.SetParent(parent, false);
                    t.position = p;
                    t.rotation = r;
                }
                else
                {
                    t.SetParent(parent, false);
                }
            }
            root.Activate(root.activeInHierarchy);
            return original is GameObject ? (Object)root : map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name, src.transform is RectTransform);
            go.m_ActiveSelf = src.activeSelf;
            go.tag = src.tag;
            go.layer = src.layer;
            go.hideFlags = src.hideFlags;
            map[src] = go;
            src.transform.CopyTo(go.transform);
            map[src.transform] = go.transform;
            foreach (Component c in src.m_Components)
            {
                if (c is Transform)
                {
                    continue;
                }
                var nc = (Component)CreateLike(c.GetType());
                nc.m_GameObject = go;
                if (c is Behaviour b)
                {
                    ((Behaviour)nc).m_Enabled = b.m_Enabled;
                }
                go.m_Components.Add(nc);
                map[c] = nc;
            }
            foreach (Transform child in src.transform.m_Children)
            {
                GameObject nchild = CloneTree(child.gameObject, map);
                nchild.transform.m_Parent = go.transform;
                go.transform.m_Children.Add(nchild.transform);
            }
            return go;
        }

        // Like Unity, a type without a parameterless constructor is still made (fields left at their defaults).
        internal static object CreateLike(Type type)
        {
            if (type.IsValueType || type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
            {
                return Activator.CreateInstance(type, true);
            }
            return System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
        }

        // As Unity does before Awake: serialized arrays, lists and [Serializable] class fields left null get empty values,
        // down through the serialized objects they hold.
        internal static void InitSerialized(object o, int depth)
        {
            foreach (FieldInfo f in SerializedFields(o.GetType()))
            {
                Type t = f.FieldType;
                if (t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || depth >= 7)
                {
                    continue;
                }
                object value = f.GetValue(o);
                if (value == null)
                {
                    value = t.IsArray ? Array.CreateInstance(t.GetElementType(), 0) : CreateLike(t);
                    f.SetValue(o, value);
                }
                foreach (object item in value is IList list ? list.Cast<object>() : new[] { value })
                {
                    if (item != null && !(item is Object) && !(item is string) && !item.GetType().IsValueType)
                    {
                        InitSerialized(item, depth + 1);
                    }
                }
            }
        }

        static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();

        // Fields Unity serializes: public or [SerializeField], not static/const/readonly, not [NonSerialized].
        internal static FieldInfo[] SerializedFields(Type type)
        {
            FieldInfo[] result;
            if (s_Fields.TryGetValue(type, out result))
            {
                return result;
            }
            var list = new List<FieldInfo>();
            var chain = new List<Type>();
            for (Type t = type; t != null && t != typeof(object) && t != typeof(Object) && t != typeof(Component)
                 && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject); t = t.BaseType)
            {
                chain.Insert(0, t);
            }
            foreach (Type t in chain)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsNotSerialized)
                    {
                        continue;
                    }
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && Serializes(f.FieldType))
                    {
                        list.Add(f);
                    }
                }
            }
            result = list.ToArray();
            s_Fields[type] = result;
            return result;
        }

        internal static bool Serializes(Type t)
        {
            if (t.IsArray)
            {
                // Nested collections such as int[][] or List<List<int>> count as serialized in
                // this stub; Unity does not serialize a collection of collections.
                return t.GetArrayRank() == 1 && Serializes(t.GetElementType());
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                return Serializes(t.GetGenericArguments()[0]);
            }
            // Any struct outside the core library counts as serialized here, even without
            // [Serializable], which Unity requires on custom structs.
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
                || (t.IsValueType && t.Assembly != typeof(object).Assembly)
                || (t.IsClass && !t.IsAbstract && t.IsSerializable && t.Assembly != typeof(object).Assembly && !typeof(Delegate).IsAssignableFrom(t));
        }

        static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in SerializedFields(src.GetType()))
            {
                f.SetValue(dst, CopyValue(f.GetValue(src), map, 0));
            }
        }

        static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
        {
            if (value == null)
            {
                return null;
            }
            Object uo = value as Object;
            if (!ReferenceEquals(uo, null))
            {
                Object mapped;
                return map.TryGetValue(uo, out mapped) ? mapped : uo;
            }
            Type type = value.GetType();
            if (type.IsPrimitive || type.IsEnum || value is string || depth > 10 || value is Delegate)
            {
                return value;
            }
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    copy.SetValue(CopyValue(array.GetValue(i), map, depth + 1), i);
                }
                return copy;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var copy = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value)
                {
                    copy.Add(CopyValue(item, map, depth + 1));
                }
                return copy;
            }
            if (type.IsValueType)
            {
                return value;
            }
            if (Serializes(type))
            {
                object copy = CreateLike(type);
                CopyFields(value, copy, map);
                return copy;
            }
            return value;
        }
    }
}
