/*
 * Lets code publish and subscribe to named events through one static set of name and handler
 * pairs, guarded by one lock.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class EventCenter
{
    /// <summary>
    /// Struct equality compares both fields, so the set keeps a given name and handler pair only
    /// once, and removing needs the same pair.
    /// </summary>
    struct EventInfo
    {
        public string name;
        public Action<System.Object> handler;
        public EventInfo(string _name, Action<System.Object> _handler)
        {
            name = _name;
            handler = _handler;
        }
    }

    /// <summary>
    /// A C# lock can be entered again by the same thread, so a handler run by Dispatch can call
    /// AddListener or RemoveListener without deadlocking.
    /// </summary>
    private static System.Object lockObj = new System.Object();

    private static HashSet<EventInfo> notifications = new HashSet<EventInfo>();

    public static void AddListener(string name, Action<System.Object> handler)
    {
        lock (lockObj)
        {
            EventInfo eventInfo = new EventInfo(name, handler);
            notifications.Add(eventInfo);
        }
    }

    public static void RemoveListener(string name, Action<System.Object> handler)
    {
        lock (lockObj)
        {
            foreach (var item in notifications)
            {
                if (name.Equals(item.name) && handler.Equals(item.handler))
                {
                    // Removing while enumerating is only acceptable here because the loop breaks
                    // right after.
                    notifications.Remove(item);
                    break;
                }
            }
        }
    }

    public static void Dispatch(string name, System.Object obj=null)
    {
        lock (lockObj)
        {
            // Handlers run inside the lock, over a copy of the set, so one that adds or removes a
            // listener does not stop this dispatch. Handler order is undefined.
            foreach (var item in new List<EventInfo>(notifications))
            {
                if (name.Equals(item.name))
                {
                    item.handler(obj);
                }
            }
        }
    }
}
