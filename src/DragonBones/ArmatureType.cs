/*
 * Armature kinds in DragonBones, with None = -1 marking no type.
 */
namespace DragonBones
{
    public enum ArmatureType
    {
        None = -1,
        Armature = 0,
        MovieClip = 1,
        Stage = 2
    }
}
