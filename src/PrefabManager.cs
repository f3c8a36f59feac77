using UnityEngine;

/// <summary>
/// Creates scene objects from the prefabs under Resources.
/// </summary>
public class PrefabManager
{
    /// <summary>
    /// The copy is a root object named after the prefab with "(Clone)" added; its Awake has run
    /// when this returns.
    /// </summary>
    public static GameObject New(string path)
    {
        return Object.Instantiate(Resources.Load<GameObject>(path));
    }
}
