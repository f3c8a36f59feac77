/*
 * Term value kinds: text, font, texture, audio clip, game object, sprite, material, object.
 */
using UnityEngine;

namespace I2.Loc
{
    public enum eTermType
    {
        Text,
        Font,
        Texture,
        AudioClip,
        GameObject,
        Sprite,
        Material,
        Object
    }
}
