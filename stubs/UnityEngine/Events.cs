// Stand-in for UnityEngine.Events: UnityAction and UnityEvent, plain lists of listeners (and of the calls wired in
// the inspector).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    public abstract class UnityEventBase
    {
        // The calls wired in the inspector: a public method on an object, without arguments or with the one argument
        // set there (Unity's int, float, string or bool argument), run before the listeners that code adds (a
        // prefab's event field: [{ "target": {"ref": path}, "type": T, "method": M }]).
        internal class PersistentCall
        {
            public Object target;
            public string method;
            public object argument;
        }

        internal readonly List<PersistentCall> persistentCalls = new List<PersistentCall>();

        public abstract int GetListenerCount();

        public int GetPersistentEventCount() { return persistentCalls.Count; }

        internal void AddPersistentCall(Object target, string method, object argument) { persistentCalls.Add(new PersistentCall { target = target, method = method, argument = argument }); }

        protected void InvokePersistentCalls()
        {
            foreach (PersistentCall call in persistentCalls.ToArray())
            {
                if (!call.target) continue;
                System.Reflection.MethodInfo method = call.target.GetType().GetMethod(call.method, call.argument == null ? Type.EmptyTypes : new[] { call.argument.GetType() });
                try { method.Invoke(call.target, call.argument == null ? null : new[] { call.argument }); }
                catch (System.Reflection.TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
            }
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) { listeners.Add(call); }

        public void RemoveListener(UnityAction call) { listeners.Remove(call); }

        public void RemoveAllListeners() { listeners.Clear(); }

        public override int GetListenerCount() { return listeners.Count; }

        public void Invoke()
        {
            InvokePersistentCalls();
            foreach (UnityAction a in listeners.ToArray()) a();
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) { listeners.Add(call); }

        public void RemoveListener(UnityAction<T0> call) { listeners.Remove(call); }

        public void RemoveAllListeners() { listeners.Clear(); }

        public override int GetListenerCount() { return listeners.Count; }

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> a in listeners.ToArray()) a(arg0);
        }
    }
}
