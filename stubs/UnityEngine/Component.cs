// Stand-in for Unity's UnityEngine.Component, Behaviour and MonoBehaviour (stubs/: no Unity here), with the
// lifecycle calls (found by name through reflection) and object destruction.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Component : Object
    {
        [ThreadStatic] internal static GameObject s_Constructing;
        internal GameObject m_GameObject;

        /// <summary>
        /// Outside Lifecycle.Create this leaves gameObject null and gives no warning. Unity warns
        /// when a MonoBehaviour is created with new.
        /// </summary>
        public Component() { m_GameObject = s_Constructing; }

        public GameObject gameObject => m_GameObject;
        public Transform transform => m_GameObject?.transform;
        internal override string GetName() => m_GameObject != null ? m_GameObject.name : base.GetName();
        internal override void SetName(string value) { if (m_GameObject != null) m_GameObject.name = value; else base.SetName(value); }

        public T GetComponent<T>() => m_GameObject.GetComponent<T>();
        public T[] GetComponents<T>() => m_GameObject.GetComponents<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => m_GameObject.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => m_GameObject.GetComponentsInChildren<T>(includeInactive);
    }

    public class Behaviour : Component
    {
        [SerializeField] internal bool m_Enabled = true;

        public bool enabled
        {
            get => m_Enabled;
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                if (this is MonoBehaviour b) Lifecycle.EnabledChanged(b);
            }
        }
        public bool isActiveAndEnabled => m_Enabled && m_GameObject != null && m_GameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool m_Awoken, m_OnEnableCalled, m_Started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            return Scheduler.Start(this, routine);
        }
        public void StopCoroutine(Coroutine routine) { if (routine != null && routine.m_Owner == this) Scheduler.Stop(routine); }
        public void StopAllCoroutines() => Scheduler.StopAll(this);
    }

    internal static class Lifecycle
    {
        internal static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        static readonly Dictionary<(Type, string), MethodInfo> s_Methods = new Dictionary<(Type, string), MethodInfo>();
        static readonly object[] s_NoArgs = new object[0];

        internal static Component Create(GameObject go, Type type)
        {
            if (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract || type.IsGenericTypeDefinition)
                throw new ArgumentException("AddComponent: '" + type + "' is not a concrete Component type");
            Component c;
            var previous = Component.s_Constructing;
            Component.s_Constructing = go;
            try { c = (Component)Activator.CreateInstance(type, true); }
            catch (TargetInvocationException e) { throw e.InnerException; }
            finally { Component.s_Constructing = previous; }
            c.m_GameObject = go;
            go.m_Components.Add(c);
            if (c is MonoBehaviour b) s_Behaviours.Add(b);
            return c;
        }

        static MethodInfo Find(Type type, string name, Type arg)
        {
            if (s_Methods.TryGetValue((type, name), out var m)) return m;
            const BindingFlags flags = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            var args = arg == null ? Type.EmptyTypes : new[] { arg };
            for (var t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                m = t.GetMethod(name, flags, null, args, null);
            return s_Methods[(type, name)] = m;
        }

        // Calls a lifecycle method if the behaviour has one; an exception is logged as Unity does.
        internal static object Call(MonoBehaviour b, string name, object arg = null, Type argType = null)
        {
            var m = Find(b.GetType(), name, argType);
            if (m == null) return null;
            try { return m.Invoke(b, argType == null ? s_NoArgs : new[] { arg }); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); return null; }
        }

        internal static void AwakeAndEnable(MonoBehaviour b)
        {
            var go = b.gameObject;
            if (!b || go.m_Destroying || !go.activeInHierarchy) return;
            // OnValidate runs here before Awake on a behaviour's first activation, while Unity
            // calls OnValidate only in the Editor.
            if (!b.m_Awoken) { b.m_Awoken = true; Call(b, "OnValidate"); Call(b, "Awake"); }
            if (b && b.m_Enabled && !b.m_OnEnableCalled && !go.m_Destroying && go.activeInHierarchy) Enable(b);
        }

        static void Enable(MonoBehaviour b) { b.m_OnEnableCalled = true; Call(b, "OnEnable"); }

        internal static void Disable(MonoBehaviour b)
        {
            if (!b.m_OnEnableCalled) return;
            b.m_OnEnableCalled = false;
            Call(b, "OnDisable");
        }

        internal static void Deactivate(MonoBehaviour b)
        {
            Disable(b);
            Scheduler.StopAll(b);
        }

        internal static void EnabledChanged(MonoBehaviour b)
        {
            var go = b.gameObject;
            if (!b.m_Enabled) Disable(b);
            else if (b.m_Awoken && !b.m_OnEnableCalled && !go.m_Destroying && go.m_WasActive && go.activeInHierarchy) Enable(b);
        }

        internal static void DestroyNow(Object obj)
        {
            if (!obj) return;
            switch (obj)
            {
                case GameObject go: DestroyGameObject(go); break;
                case Transform _: Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead."); break;
                case Component c:
                    if (c is MonoBehaviour b)
                    {
                        Deactivate(b);
                        if (b.m_Awoken) Call(b, "OnDestroy");
                        s_Behaviours.Remove(b);
                    }
                    c.m_Destroyed = true;
                    c.gameObject.m_Components.Remove(c);
                    break;
                default: obj.m_Destroyed = true; obj.OnObjectDestroyed(); break;
            }
        }

        static void DestroyGameObject(GameObject root)
        {
            if (root.m_Destroying) return;
            var all = new List<GameObject>();
            void Walk(GameObject g) { if (g.m_Destroying) return; all.Add(g); g.m_Destroying = true; foreach (var ch in g.transform.m_Children.ToArray()) Walk(ch.gameObject); }
            Walk(root);
            foreach (var g in all)
            {
                foreach (var c in g.m_Components.ToArray()) if (c is MonoBehaviour b) Deactivate(b);
                g.m_WasActive = false;
            }
            foreach (var g in all)
                foreach (var c in g.m_Components.ToArray()) if (c is MonoBehaviour b && b.m_Awoken) Call(b, "OnDestroy");
            foreach (var g in all)
            {
                foreach (var c in g.m_Components) { c.m_Destroyed = true; if (c is MonoBehaviour b) Scheduler.StopAll(b); }
                g.m_Destroyed = true;
            }
            root.transform.m_Parent?.m_Children.Remove(root.transform);
            root.transform.m_Parent = null;
            s_Behaviours.RemoveAll(b => b.m_Destroyed);
            GameObject.s_All.RemoveAll(g => g.m_Destroyed);
        }
    }
}
