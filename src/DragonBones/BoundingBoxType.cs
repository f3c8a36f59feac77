/*
 * Bounding box shapes Rectangle, Ellipse and Polygon, with None = -1 for none.
 */
namespace DragonBones
{
    public enum BoundingBoxType
    {
        None = -1,
        Rectangle = 0,
        Ellipse = 1,
        Polygon = 2
    }
}
