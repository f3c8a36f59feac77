/*
 * Display kinds numbered 0 to 3, with None = -1 meaning no display.
 */
namespace DragonBones
{
    public enum DisplayType
    {
        None = -1,
        Image = 0,
        Armature = 1,
        Mesh = 2,
        BoundingBox = 3
    }
}
