/*
 * Keeps a static registry of events keyed by name, where an event is a list of listeners that take
 * either no argument or one argument. Code can create or look up an event by its string name and
 * call all of its listeners. CreateBerryEvent stores a new event only when the name is free;
 * otherwise it returns the stored event. GetBerryEvent only reads the registry. A name holds one
 * object, so if it is requested as a different event type from the one stored, both methods return
 * null.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public abstract class BerryEventBase
{

}

public class BerryEvent
{
    List<UnityAction> actions = new List<UnityAction>();

    public void AddListener(UnityAction call)
    {
        // The Contains check means that adding the same delegate twice still leaves one entry.
        if (!actions.Contains(call))
        {
            actions.Add(call);
        }
    }

    public void Invoke()
    {
        // Listeners run in the order they were added.
        for (int i = 0; i < actions.Count; i++)
        {
            actions[i].Invoke();
        }
    }

    public void RemoveListener(UnityAction call)
    {
        if (actions.Contains(call))
        {
            actions.Remove(call);
        }

    }

}

public class BerryEvent<T>
{
    List<UnityAction<T>> actions = new List<UnityAction<T>>();

    public void AddListener(UnityAction<T> call)
    {
        if (!actions.Contains(call))
        {
            actions.Add(call);
        }
    }

    public void Invoke(T t)
    {
        for (int i = 0; i < actions.Count; i++)
        {
            actions[i].Invoke(t);
        }
    }

    public void RemoveListener(UnityAction<T> call)
    {
        if (actions.Contains(call))
        {
            actions.Remove(call);
        }

    }

}

public class BerryEventSystem
{
    /// <summary>
    /// The registry is static, so every caller shares one set of names for as long as the class
    /// stays loaded.
    /// </summary>
    static Dictionary<string, object> observerPairs = new Dictionary<string, object>();

    public static BerryEvent CreateBerryEvent(string name)
    {
        var be = new BerryEvent();
        // A new event is built on every call but is kept only when the name is unused, so repeated
        // calls get the same listener list.
        if (!observerPairs.ContainsKey(name))
        {
            observerPairs.Add(name, be);
        }
        return observerPairs[name] as BerryEvent;
    }

    public static BerryEvent<T> CreateBerryEvent<T>(string name)
    {
        var be = new BerryEvent<T>();
        if (!observerPairs.ContainsKey(name))
        {
            observerPairs.Add(name, be);
        }
        return observerPairs[name] as BerryEvent<T>;
    }

    public static BerryEvent<T> GetBerryEvent<T>(string name)
    {
        BerryEvent<T> be = null;
        // The type test makes a name stored under another event type return null instead of
        // throwing.
        if (observerPairs.ContainsKey(name) && observerPairs[name] is BerryEvent<T>)
        {
            be = observerPairs[name] as BerryEvent<T>;
           
        }
        return be ;
    }

    public static BerryEvent GetBerryEvent(string name)
    {
        BerryEvent be = null;
        if (observerPairs.ContainsKey(name) && observerPairs[name] is BerryEvent)
        {
            be = observerPairs[name] as BerryEvent;
        }
        return be;
    }

}
