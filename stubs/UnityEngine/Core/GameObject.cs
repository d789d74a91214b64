// Stand-in for UnityEngine.GameObject: components, activation (drives Awake/OnEnable/OnDisable), tags, layers, Find.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal bool m_ActiveSelf = true;
        internal SceneManagement.Scene m_Scene;
        // A prefab: outside every scene, no lifecycle messages.
        internal bool m_IsAsset;
        string m_Tag = "Untagged";

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, false)
        {
        }

        /// <summary>
        /// Unlike Unity, this stub never checks DisallowMultipleComponent when adding components,
        /// so repeated types are all added. Unity refuses the duplicate and logs an error.
        /// </summary>
        public GameObject(string name, params Type[] components) : this(name, components.Contains(typeof(RectTransform)))
        {
            foreach (Type t in components)
            {
                if (!typeof(Transform).IsAssignableFrom(t))
                {
                    AddComponent(t);
                }
            }
        }

        internal GameObject(string name, bool rect)
        {
            this.name = name;
            var tr = rect ? new RectTransform() : new Transform();
            tr.m_GameObject = this;
            m_Components.Add(tr);
            m_Scene = SceneManagement.SceneManager.Target;
            m_IsAsset = AssetFiles.s_BuildingAsset > 0;
            if (!m_IsAsset)
            {
                PlayerLoop.s_GameObjects.Add(this);
            }
        }

        public Transform transform
        {
            get { return (Transform)m_Components[0]; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public SceneManagement.Scene scene
        {
            get { return transform.root.gameObject.m_Scene; }
        }

        public bool activeSelf
        {
            get { return m_ActiveSelf; }
        }

        public bool activeInHierarchy
        {
            get
            {
                if (m_Destroyed || !m_ActiveSelf)
                {
                    return false;
                }
                Transform p = transform.m_Parent;
                return p == null || p.gameObject.activeInHierarchy;
            }
        }

        /// <summary>
        /// Any int is stored here. Unity accepts only layers 0 to 31 and logs an error for any
        /// other value.
        /// </summary>
        public int layer { get; set; }

        public string tag
        {
            get { return m_Tag; }
            // Any string is stored here. Unity throws a UnityException when the tag is not defined
            // in the project's tag list.
            set { m_Tag = value; }
        }

        public bool CompareTag(string tag)
        {
            // An undefined tag simply gives false here. Unity also logs an error that the tag is
            // not defined.
            return m_Tag == tag;
        }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value || m_Destroyed)
            {
                return;
            }
            bool wasActive = activeInHierarchy;
            m_ActiveSelf = value;
            if (wasActive != activeInHierarchy)
            {
                Activate(!wasActive);
            }
        }

        // Sends the lifecycle messages for this tree after its activeInHierarchy turned to 'active'.
        internal void Activate(bool active)
        {
            if (active != activeInHierarchy)
            {
                return;
            }
            foreach (Component c in m_Components.ToArray())
            {
                c.RefreshState();
            }
            foreach (Transform child in transform.m_Children.ToArray())
            {
                if (child.gameObject.m_ActiveSelf)
                {
                    child.gameObject.Activate(active);
                }
            }
        }

        #region Components

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            if (typeof(RectTransform) == componentType)
            {
                if (!(transform is RectTransform))
                {
                    var rt = new RectTransform();
                    rt.m_GameObject = this;
                    transform.MoveTo(rt);
                    m_Components[0] = rt;
                }
                return transform;
            }
            if (typeof(Transform).IsAssignableFrom(componentType))
            {
                return transform;
            }
            foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (Type t in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
                {
                    if (t != null && GetComponent(t) == null)
                    {
                        AddComponent(t);
                    }
                }
            }
            // No DisallowMultipleComponent check is made, so a second instance of such a type is
            // added. Unity refuses it, logs an error and returns null.
            var c = (Component)ObjectCopier.CreateLike(componentType);
            ObjectCopier.InitSerialized(c, 0);
            c.m_GameObject = this;
            m_Components.Add(c);
            c.RefreshState();
            return c;
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_Components)
            {
                if (!c.m_Destroyed && type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            return Collect<T>(false, false, true).ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentInChildren<T>(false);
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            return Collect<T>(true, false, includeInactive).FirstOrDefault();
        }

        public Component GetComponentInChildren(Type type)
        {
            return Collect(type, true, false, false).FirstOrDefault();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return Collect<T>(true, false, includeInactive).ToArray();
        }

        public T GetComponentInParent<T>()
        {
            return Collect<T>(false, true, false).FirstOrDefault();
        }

        IEnumerable<T> Collect<T>(bool children, bool parents, bool includeInactive)
        {
            return Collect(typeof(T), children, parents, includeInactive).Cast<T>();
        }

        internal IEnumerable<Component> Collect(Type type, bool children, bool parents, bool includeInactive)
        {
            if (includeInactive || activeInHierarchy || (!children && !parents))
            {
                foreach (Component c in m_Components.ToArray())
                {
                    if (!c.m_Destroyed && type.IsInstanceOfType(c))
                    {
                        yield return c;
                    }
                }
            }
            if (children)
            {
                foreach (Transform child in transform.m_Children.ToArray())
                {
                    foreach (Component c in child.gameObject.Collect(type, true, false, includeInactive))
                    {
                        yield return c;
                    }
                }
            }
            if (parents && transform.m_Parent != null)
            {
                foreach (Component c in transform.m_Parent.gameObject.Collect(type, false, true, includeInactive))
                {
                    yield return c;
                }
            }
        }

        #endregion

        #region Messages

        public void SendMessage(string methodName)
        {
            SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            foreach (Component c in m_Components.ToArray())
            {
                received |= c is MonoBehaviour && Messages.Send(c, methodName, value);
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        #endregion

        #region Find

        public static GameObject Find(string name)
        {
            if (name.Contains("/"))
            {
                string path = name.TrimStart('/');
                string first = path.Split('/')[0];
                foreach (GameObject go in Roots())
                {
                    if (go.name == first && go.activeInHierarchy)
                    {
                        Transform t = path.Length == first.Length ? go.transform : go.transform.Find(path.Substring(first.Length + 1));
                        if (t != null && t.gameObject.activeInHierarchy)
                        {
                            return t.gameObject;
                        }
                    }
                }
                return null;
            }
            return Live().FirstOrDefault(go => go.name == name && go.activeInHierarchy);
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            // An undefined tag gives null here. Unity throws a UnityException for a tag that is
            // not defined.
            return Live().FirstOrDefault(go => go.m_Tag == tag && go.activeInHierarchy);
        }

        internal static IEnumerable<GameObject> Live()
        {
            return PlayerLoop.s_GameObjects.ToArray().Where(go => !go.m_Destroyed);
        }

        internal static IEnumerable<GameObject> Roots()
        {
            return Live().Where(go => go.transform.m_Parent == null);
        }

        #endregion

        internal override void DestroyNow()
        {
            if (m_Destroyed)
            {
                return;
            }
            bool wasActive = activeInHierarchy;
            foreach (Transform child in transform.m_Children.ToArray())
            {
                child.gameObject.DestroyNow();
            }
            foreach (Component c in m_Components.ToArray())
            {
                c.Teardown(wasActive);
            }
            base.DestroyNow();
            foreach (Component c in m_Components)
            {
                c.m_Destroyed = true;
            }
            transform.SetParent(null, false);
            PlayerLoop.s_GameObjects.Remove(this);
        }
    }

    public enum SendMessageOptions
    {
        RequireReceiver,
        DontRequireReceiver
    }
}
