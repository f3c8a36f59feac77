/*
 * Fade-out modes numbered 0 to 5 for the DragonBones animation code.
 */
using System;

namespace DragonBones
{
    public enum AnimationFadeOutMode
    {
        None = 0,
        SameLayer = 1,
        SameGroup = 2,
        SameLayerAndGroup = 3,
        All = 4,
        Single = 5
    }
}
