/*
 * Resizes the attached UI rect at startup so that its height is whatever is left of the screen
 * height after subtracting Screen.width / AdaptationIndex1.
 */
using UnityEngine;

public class Adaptation : MonoBehaviour
{
    public static float AdaptationIndex = 0.18215892f;
    public static float AdaptationIndex1 = 0.6874427f;
    private RectTransform rt;
    private void Start()
    {
        rt = GetComponent<RectTransform>();
        // Only the height changes and the width is kept. For a 1080×1920 screen, 1080 / 0.6874427
        // is about 1571, so the height becomes about 349.
        rt.sizeDelta = new Vector2(rt.sizeDelta.x, Screen.height - Screen.width / AdaptationIndex1);
        Debug.LogError("rt::::::" + rt.sizeDelta.y);
    }

    void Update()
    {
        
    }
}
