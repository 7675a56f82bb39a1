/*
 * Keeps one combined delegate per event name: AddEventListener chains listeners onto it, and
 * TriggerEvent calls the whole chain with two arguments.
 */
using System;
using System.Collections.Generic;

namespace GameEvent
{
    /// <summary>
    /// 事件分发: listeners by event name.
    /// </summary>
    public static class EventDispatcher
    {
        static Dictionary<string, Delegate> s_listeners = new Dictionary<string, Delegate>();

        public static void AddEventListener<T1, T2>(string eventName, Action<T1, T2> listener)
        {
            Delegate old;
            s_listeners.TryGetValue(eventName, out old);
            // A null old gives just the listener; adding the same listener twice makes it run
            // twice.
            s_listeners[eventName] = Delegate.Combine(old, listener);
        }

        public static void TriggerEvent<T1, T2>(string eventName, T1 arg1, T2 arg2)
        {
            Delegate listener;
            // Types must match those registered, or the cast throws; an unregistered name does
            // nothing.
            if (s_listeners.TryGetValue(eventName, out listener))
                ((Action<T1, T2>)listener)(arg1, arg2);
        }
    }
}
