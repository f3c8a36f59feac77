/*
 * Two ordering modes, sort by Z or sort by order, numbered 0 and 1.
 */
namespace DragonBones
{
    public enum SortingMode
    {
        SortByZ = 0,
        SortByOrder = 1
    }
}
