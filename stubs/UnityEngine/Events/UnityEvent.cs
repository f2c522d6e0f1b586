// Stand-in for Unity's UnityEngine.Events (UnityAction, UnityEventBase, UnityEvent<...>) (stubs/: no Unity here).
// Runtime listeners plus persistent calls (target Object + method, optional fixed argument) as the scene wires them.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
    public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);

    [Serializable]
    public abstract class UnityEventBase
    {
        class PersistentCall
        {
            public object target; // a UnityEngine.Object, or null for a static method
            public MethodInfo method;
            public object[] fixedArgs; // null: the event's own arguments
        }

        readonly List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();
        readonly List<Delegate> m_Calls = new List<Delegate>();

        protected void AddCall(Delegate call) { if (call != null) m_Calls.Add(call); }

        protected void RemoveCall(Delegate call)
        {
            if (call == null) return;
            m_Calls.RemoveAll(d => d.Target == call.Target && d.Method == call.Method);
        }

        public void RemoveAllListeners() { m_Calls.Clear(); }

        protected void AddPersistentCall(Delegate call, params object[] fixedArgs)
        {
            if (call == null) throw new ArgumentNullException(nameof(call));
            if (call.Target != null && !(call.Target is Object))
                throw new ArgumentException("Could not register persistent callback " + call.Method.Name + ": its target must be a UnityEngine.Object (not a lambda or closure)");
            m_PersistentCalls.Add(new PersistentCall { target = call.Target, method = call.Method, fixedArgs = fixedArgs });
        }

        /// <summary>
        /// These AddPersistentListener overloads are public runtime methods here. In Unity,
        /// persistent listeners are added through the Editor's UnityEventTools, not through the
        /// event itself.
        /// </summary>
        public void AddPersistentListener(UnityAction call) { AddPersistentCall(call, null); }
        public void AddPersistentListener(UnityAction<string> call, string argument) { AddPersistentCall(call, argument); }
        public void AddPersistentListener(UnityAction<bool> call, bool argument) { AddPersistentCall(call, argument); }
        public void AddPersistentListener<T>(UnityAction<T> call, T argument) where T : Object { AddPersistentCall(call, argument); }

        protected void InvokePersistent(params object[] args)
        {
            foreach (var pc in m_PersistentCalls.ToArray())
            {
                if (pc.target is Object o && o == null) continue; // destroyed target: Unity skips the call
                object[] a = pc.fixedArgs ?? (pc.method.GetParameters().Length == 0 ? Array.Empty<object>() : args);
                try { pc.method.Invoke(pc.method.IsStatic ? null : pc.target, a); }
                catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
            }
        }

        protected List<T> RuntimeCalls<T>() where T : Delegate
        {
            var list = new List<T>();
            foreach (var d in m_Calls) if (!(d.Target is Object o && o == null)) list.Add((T)d);
            return list;
        }

        // Hook for Object.Instantiate: same event type, persistent calls copied with targets (and Object arguments)
        // remapped, no runtime listeners.
        public static UnityEventBase CloneForInstantiate(UnityEventBase source, Func<Object, Object> remap)
        {
            if (source == null) return null;
            var copy = (UnityEventBase)Activator.CreateInstance(source.GetType(), true);
            foreach (var pc in source.m_PersistentCalls)
            {
                object[] args = pc.fixedArgs;
                if (args != null && args.Length == 1 && args[0] is Object a && remap != null) args = new object[] { remap(a) };
                object target = pc.target is Object t && remap != null ? remap(t) : pc.target;
                copy.m_PersistentCalls.Add(new PersistentCall { target = target, method = pc.method, fixedArgs = args });
            }
            return copy;
        }

    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        /// <summary>
        /// UnityEvent and UnityEvent&lt;T0&gt; have no RemoveListener here, though Unity's classes
        /// provide one.
        /// </summary>
        public void AddListener(UnityAction call) { AddCall(call); }
        public void Invoke() { InvokePersistent(); foreach (var c in RuntimeCalls<UnityAction>()) c(); }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { AddCall(call); }
        public void AddPersistentListener(UnityAction<T0> call) { AddPersistentCall(call, null); }
        public void Invoke(T0 arg0) { InvokePersistent(arg0); foreach (var c in RuntimeCalls<UnityAction<T0>>()) c(arg0); }
    }

    [Serializable]
    public class UnityEvent<T0, T1, T2> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1, T2> call) { AddCall(call); }
        public void RemoveListener(UnityAction<T0, T1, T2> call) { RemoveCall(call); }
        public void AddPersistentListener(UnityAction<T0, T1, T2> call) { AddPersistentCall(call, null); }
        public void Invoke(T0 arg0, T1 arg1, T2 arg2) { InvokePersistent(arg0, arg1, arg2); foreach (var c in RuntimeCalls<UnityAction<T0, T1, T2>>()) c(arg0, arg1, arg2); }
    }
}
