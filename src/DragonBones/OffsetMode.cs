/*
 * Offset application modes None, Additive and Override, numbered 0 to 2.
 */
namespace DragonBones
{
    public enum OffsetMode
    {
        None = 0,
        Additive = 1,
        Override = 2
    }
}
