/*
 * Scales the grid's square cell size and vertical spacing linearly with k: k of 0 gives 13 and
 * 17.8, and k of 1 gives 28 and 43.3.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShotPointer : MonoBehaviour {

    public GridLayoutGroup gridLayoutGroup;

    float maxStrength = 1;

    public void Set(float k)
    {
        gridLayoutGroup.cellSize = Vector2.one * (13 + 15 * k);
        gridLayoutGroup.spacing = Vector2.up * (17.8f + 25.5f * k);
    }
}
