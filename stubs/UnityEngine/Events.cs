// Stand-in for UnityEngine.Events: UnityAction and UnityEvent (the listener lists of buttons, toggles, sliders).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        internal readonly List<Delegate> listeners = new List<Delegate>();

        /// <summary>
        /// Only listeners added from code exist in this stub; Unity's RemoveAllListeners clears
        /// just those and keeps listeners set up in the Inspector, which this stub has no way to
        /// hold.
        /// </summary>
        public void RemoveAllListeners()
        {
            listeners.Clear();
        }

        // A copy for Instantiate: listeners on components of the original point at the copy's components.
        internal UnityEventBase CopyFor(Dictionary<object, object> map)
        {
            UnityEventBase copy = (UnityEventBase)Activator.CreateInstance(GetType(), true);
            foreach (Delegate d in listeners)
            {
                object target;
                copy.listeners.Add(d.Target != null && map.TryGetValue(d.Target, out target)
                    ? Delegate.CreateDelegate(d.GetType(), target, d.Method)
                    : d);
            }
            return copy;
        }

        protected void Fire(params object[] args)
        {
            foreach (Delegate d in listeners.ToArray())
            {
                try
                {
                    d.DynamicInvoke(args);
                }
                catch (System.Reflection.TargetInvocationException e)
                {
                    EngineHost.Report(e.InnerException);
                }
            }
        }
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call)
        {
            listeners.Add(call);
        }

        public void Invoke()
        {
            Fire();
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call)
        {
            listeners.Add(call);
        }

        public void Invoke(T0 arg0)
        {
            Fire(arg0);
        }
    }
}
