/*
 * An IMGUI screen of five 500x100 buttons stacked at y = 100, 300, 500, 700 and 900 with 40-point
 * text.
 */
using UnityEngine;

public class TestCase : MonoBehaviour
{
    void Start()
    {
    }

    void OnGUI()
    {
        // A new GUIStyle has no background textures, so only the labels are drawn; it is rebuilt
        // on every OnGUI call.
        var  style = new GUIStyle();
        style.fontSize = 40;

        if (GUI.Button(new Rect(150, 100, 500, 100), "LoadVedio", style))
        {
        }

        if (GUI.Button(new Rect(150, 300, 500, 100), "PlayVedio", style))
        {
        }


        if (GUI.Button(new Rect(150, 500, 500, 100), "loadBanner", style))
        {
        }

        if (GUI.Button(new Rect(150, 700, 500, 100), "LoadAdmobAd", style))
        {
        }

        if (GUI.Button(new Rect(150, 900, 500, 100), "ShowAdmobAd", style))
        {
        }
    }
}
