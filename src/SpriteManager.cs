/*
 * Loads a sprite from Resources by path; a missing asset gives null.
 */
using UnityEngine;

public class SpriteManager
{
    public static Sprite Load(string path)
    {
        return Resources.Load<Sprite>(path);
    }
}
