using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Debug buttons drawn with the immediate-mode GUI, one under another at the left of the screen.
/// </summary>
public class DebugTool : MonoBehaviour
{
    static DebugTool instance;
    readonly List<KeyValuePair<string, Action>> buttons = new List<KeyValuePair<string, Action>>();

    public static void AddButton(string label, Action action)
    {
        if (instance == null)
        {
            instance = new GameObject("DebugTool").AddComponent<DebugTool>();
        }
        instance.buttons.Add(new KeyValuePair<string, Action>(label, action));
    }

    void OnGUI()
    {
        for (int i = 0; i < buttons.Count; i++)
        {
            if (GUI.Button(new Rect(10, 10 + i * 60, 150, 50), buttons[i].Key))
            {
                buttons[i].Value();
            }
        }
    }
}
