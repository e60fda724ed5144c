// Part of the plug-in stand-ins, not a library of its own: the store plug-ins' managers raise their
// events on a later frame, from the manager the game adds or a hidden one made when first needed.
using System;
using System.Collections.Generic;
using UnityEngine;

public class LaterFrameQueue : MonoBehaviour
{
    private readonly List<Action> _pending = new List<Action>();

    internal static void Post<T>(Action pAction) where T : LaterFrameQueue
    {
        UnityEngine.Object[] found = FindObjectsOfType(typeof(T));
        T queue = found.Length > 0 ? (T)found[0] : null;
        if (queue == null)
        {
            GameObject host = new GameObject(typeof(T).Name);
            DontDestroyOnLoad(host);
            queue = host.AddComponent<T>();
        }
        queue._pending.Add(pAction);
    }

    private void Update()
    {
        Action[] due = _pending.ToArray();
        _pending.Clear();
        foreach (Action action in due)
        {
            action();
        }
    }
}
