/*
 * Timeline kinds grouped by numeric range: 0–1 general, 10–13 bone, 20–22 slot, 40–41 animation.
 */
using System;

namespace DragonBones
{
    public enum TimelineType
    {
        Action = 0,
        ZOrder = 1,
        BoneAll = 10,
        BoneTranslate = 11,
        BoneRotate = 12,
        BoneScale = 13,
        SlotDisplay = 20,
        SlotColor = 21,
        SlotFFD = 22,
        AnimationTime = 40,
        AnimationWeight = 41
    }
}
