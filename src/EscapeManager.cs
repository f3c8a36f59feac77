/*
 * Keeps a stack of back-key handlers; Escape runs only the most recently added one and leaves it
 * in place.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class EscapeManager : MonoBehaviour
{
    private static List<Action> actions = new List<Action>();

    void Start()
    {

    }

    public static void AddEscape(Action action)
    {
        actions.Add(action);
    }

    /// <summary>
    /// Removes the latest handler, so calls must pair with earlier AddEscape calls in reverse
    /// order.
    /// </summary>
    public static void RemoveEscape()
    {
        actions.RemoveAt(actions.Count - 1);
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (actions.Count > 0)
            {
                actions[actions.Count - 1]();
            }
        }
    }
}
