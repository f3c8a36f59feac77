/*
 * Holds one ball's launch point, skin index and ball number for saving.
 */
using UnityEngine;

public class BallArchive
{
    public Vector2 launchPoint;
    public int skinIndex;
    public int ballNumber;
}
