// Stand-in for UnityEngine.Events: UnityAction delegates and UnityEvent with runtime and persistent (view-set) listeners.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
    public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);
    public delegate void UnityAction<T0, T1, T2, T3>(T0 arg0, T1 arg1, T2 arg2, T3 arg3);

    /// <summary>A listener set in a view (the editor's persistent call): a method on a component or GameObject, with an optional fixed argument.</summary>
    [Serializable]
    public class PersistentCall
    {
        public Object target;
        public string methodName;
        public object argument;
        public bool hasArgument;
    }

    [Serializable]
    public abstract class UnityEventBase
    {
        [SerializeField] internal List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();
        [NonSerialized] internal List<Delegate> m_Calls = new List<Delegate>();

        public void RemoveAllListeners() { m_Calls.Clear(); }
        public int GetPersistentEventCount() { return m_PersistentCalls.Count; }
        public string GetPersistentMethodName(int index) { return m_PersistentCalls[index].methodName; }
        public Object GetPersistentTarget(int index) { return m_PersistentCalls[index].target; }
        /// <summary>Stand-in: adds a persistent listener (used by the view loader).</summary>
        public void AddPersistentListener(Object target, string methodName, object argument, bool hasArgument)
        {
            m_PersistentCalls.Add(new PersistentCall { target = target, methodName = methodName, argument = argument, hasArgument = hasArgument });
        }

        protected void InvokeAll(object[] args)
        {
            foreach (PersistentCall pc in m_PersistentCalls.ToArray()) InvokePersistent(pc, args);
            foreach (Delegate d in m_Calls.ToArray())
            {
                try { d.DynamicInvoke(args); }
                catch (TargetInvocationException e) { throw Unwrap(e); }
            }
        }
        static Exception Unwrap(TargetInvocationException e)
        {
            System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException ?? e).Throw();
            return e;
        }

        static void InvokePersistent(PersistentCall pc, object[] args)
        {
            if (!Object.Alive(pc.target) || string.IsNullOrEmpty(pc.methodName)) return;
            Type type = pc.target.GetType();
            const BindingFlags f = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            MethodInfo chosen = null; object[] callArgs = null;
            for (Type t = type; t != null && chosen == null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(f | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != pc.methodName) continue;
                    ParameterInfo[] ps = m.GetParameters();
                    // The method is found by name and parameter count, searching from the target's
                    // type up through its base types; Unity stores each persistent call's mode and
                    // argument type and looks the method up by those.
                    if (pc.hasArgument && ps.Length == 1) { chosen = m; callArgs = new[] { ConvertArg(pc.argument, ps[0].ParameterType) }; break; }
                    if (!pc.hasArgument && ps.Length == args.Length && Matches(ps, args)) { chosen = m; callArgs = args; break; }
                    if (!pc.hasArgument && ps.Length == 0 && chosen == null) { chosen = m; callArgs = new object[0]; }
                }
            }
            if (chosen == null) { Debug.LogError("Persistent listener " + type.Name + "." + pc.methodName + " not found"); return; }
            try { chosen.Invoke(pc.target, callArgs); }
            catch (TargetInvocationException e) { throw Unwrap(e); }
        }
        static bool Matches(ParameterInfo[] ps, object[] args)
        {
            for (int i = 0; i < ps.Length; i++)
                if (args[i] != null ? !ps[i].ParameterType.IsInstanceOfType(args[i]) : ps[i].ParameterType.IsValueType) return false;
            return true;
        }
        static object ConvertArg(object v, Type t)
        {
            if (v == null || t.IsInstanceOfType(v)) return v;
            if (t.IsEnum) return v is string s ? Enum.Parse(t, s, true) : Enum.ToObject(t, Convert.ToInt64(v));
            return Convert.ChangeType(v, t, System.Globalization.CultureInfo.InvariantCulture);
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { m_Calls.Add(call); }
        /// <summary>
        /// Removes only the first equal delegate, so a listener added twice is still called once;
        /// Unity removes every runtime call with the same target and method.
        /// </summary>
        public void RemoveListener(UnityAction call) { m_Calls.Remove(call); }
        public void Invoke() { InvokeAll(new object[0]); }
    }
    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { m_Calls.Add(call); }
        public void RemoveListener(UnityAction<T0> call) { m_Calls.Remove(call); }
        public void Invoke(T0 arg0) { InvokeAll(new object[] { arg0 }); }
    }
    [Serializable]
    public class UnityEvent<T0, T1> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1> call) { m_Calls.Add(call); }
        public void RemoveListener(UnityAction<T0, T1> call) { m_Calls.Remove(call); }
        public void Invoke(T0 arg0, T1 arg1) { InvokeAll(new object[] { arg0, arg1 }); }
    }
    [Serializable]
    public class UnityEvent<T0, T1, T2> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1, T2> call) { m_Calls.Add(call); }
        public void RemoveListener(UnityAction<T0, T1, T2> call) { m_Calls.Remove(call); }
        public void Invoke(T0 arg0, T1 arg1, T2 arg2) { InvokeAll(new object[] { arg0, arg1, arg2 }); }
    }
}
