/*
 * A TextureData subclass whose only member is an empty constructor.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DragonBones
{
    internal class UnityTextureData : TextureData
    {
        public UnityTextureData()
        {
        }
    }
}
