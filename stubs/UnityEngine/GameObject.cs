// Stand-in for Unity's UnityEngine.GameObject (stubs/: no Unity here): components, activation, lookups.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> s_All = new List<GameObject>();
        internal readonly List<Component> m_Components = new List<Component>();
        internal Transform m_Transform;
        internal bool m_ActiveSelf = true, m_WasActive, m_Destroying;

        public GameObject(string name) : this(name, true) { }
        public GameObject(string name, params Type[] components) : this(name)
        {
            foreach (var t in components) AddComponent(t);
        }
        // live = false: built by Instantiate, lifecycle runs once the copy is complete.
        internal GameObject(string name, bool live)
        {
            this.name = name;
            s_All.Add(this);
            m_Transform = (Transform)Lifecycle.Create(this, typeof(Transform));
            m_WasActive = live;
        }

        public GameObject gameObject => this;
        public Transform transform => m_Transform;
        public bool activeSelf => m_ActiveSelf;
        public bool activeInHierarchy => m_ActiveSelf && !m_Destroyed && (m_Transform.m_Parent == null || m_Transform.m_Parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value) return;
            m_ActiveSelf = value;
            RefreshActiveTree();
        }

        internal void RefreshActiveTree()
        {
            if (m_Destroyed || m_Destroying) return;
            bool now = activeInHierarchy;
            if (now == m_WasActive) return;
            m_WasActive = now;
            foreach (var c in m_Components.ToArray())
            {
                if (!(c is MonoBehaviour b) || !b) continue;
                if (now) { if (!activeInHierarchy) break; Lifecycle.AwakeAndEnable(b); }
                else Lifecycle.Deactivate(b);
            }
            foreach (var ch in m_Transform.m_Children.ToArray()) ch.gameObject.RefreshActiveTree();
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type componentType)
        {
            if (componentType == typeof(Transform)) return m_Transform;
            if (componentType == typeof(RectTransform)) return m_Transform as RectTransform ?? ReplaceTransform();
            // Only the first type named by each RequireComponent is added here; Unity also adds
            // the second and third types.
            foreach (RequireComponent rc in componentType.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(rc.m_Type0) == null) AddComponent(rc.m_Type0);
            var c = Lifecycle.Create(this, componentType);
            if (c is MonoBehaviour b && m_WasActive && activeInHierarchy) Lifecycle.AwakeAndEnable(b);
            return c;
        }

        internal RectTransform ReplaceTransform()
        {
            var old = m_Transform;
            var rt = (RectTransform)Lifecycle.Create(this, typeof(RectTransform));
            m_Components.Remove(rt);
            m_Components[0] = rt;
            rt.CopyFrom(old);
            rt.m_Parent = old.m_Parent;
            if (old.m_Parent != null) old.m_Parent.m_Children[old.m_Parent.m_Children.IndexOf(old)] = rt;
            rt.m_Children.AddRange(old.m_Children);
            foreach (var ch in rt.m_Children) ch.m_Parent = rt;
            old.m_Children.Clear();
            old.m_Destroyed = true;
            m_Transform = rt;
            return rt;
        }

        public T GetComponent<T>()
        {
            foreach (var c in m_Components) if (c is T t) return t;
            return default;
        }
        public Component GetComponent(Type type) => m_Components.FirstOrDefault(type.IsInstanceOfType);
        public T[] GetComponents<T>() => m_Components.OfType<T>().ToArray();

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            Collect(this, includeInactive, list, true);
            return list.Count > 0 ? list[0] : default;
        }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            Collect(this, includeInactive, list, false);
            return list.ToArray();
        }
        static bool Collect<T>(GameObject go, bool includeInactive, List<T> list, bool firstOnly)
        {
            if (!includeInactive && !go.activeInHierarchy) return false;
            foreach (var c in go.m_Components)
                if (c is T t) { list.Add(t); if (firstOnly) return true; }
            foreach (var ch in go.m_Transform.m_Children)
                if (Collect(ch.gameObject, includeInactive, list, firstOnly)) return true;
            return false;
        }
    }
}
