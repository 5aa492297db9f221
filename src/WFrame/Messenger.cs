/*
 * Maps each event name to one multicast Action. AddListener combines handlers, RemoveListener
 * removes one, and Broadcast invokes them in the order they were added.
 */
using System;
using System.Collections.Generic;

namespace WFrame
{
    /// <summary>
    /// Named events: listeners added under a name are called when that name is broadcast.
    /// </summary>
    public static class Messenger
    {
        private static readonly Dictionary<string, Action> m_events = new Dictionary<string, Action>();

        public static void AddListener(string eventType, Action handler)
        {
            Action current;
            // A missing name leaves current null, and null + handler yields the handler alone.
            m_events.TryGetValue(eventType, out current);
            m_events[eventType] = current + handler;
        }

        public static void RemoveListener(string eventType, Action handler)
        {
            Action current;
            if (m_events.TryGetValue(eventType, out current))
            {
                // Removing the last handler leaves the name mapped to null, which Broadcast skips.
                m_events[eventType] = current - handler;
            }
        }

        public static void Broadcast(string eventType)
        {
            Action current;
            if (m_events.TryGetValue(eventType, out current) && current != null)
            {
                // An exception in one handler stops the handlers after it.
                current();
            }
        }
    }
}
