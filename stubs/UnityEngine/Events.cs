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
        // The calls wired in the inspector: a public method without arguments on an object, run before the
        // listeners that code adds (a prefab's event field: [{ "target": {"ref": path}, "type": T, "method": M }]).
        internal readonly List<KeyValuePair<Object, string>> persistentCalls = new List<KeyValuePair<Object, string>>();

        public abstract int GetListenerCount();

        public int GetPersistentEventCount() { return persistentCalls.Count; }

        internal void AddPersistentCall(Object target, string method) { persistentCalls.Add(new KeyValuePair<Object, string>(target, method)); }

        protected void InvokePersistentCalls()
        {
            foreach (KeyValuePair<Object, string> call in persistentCalls.ToArray())
            {
                if (!call.Key) continue;
                System.Reflection.MethodInfo method = call.Key.GetType().GetMethod(call.Value, Type.EmptyTypes);
                try { method.Invoke(call.Key, null); }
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
