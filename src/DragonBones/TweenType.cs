/*
 * Tween kinds: None, Line, Curve and three quadratic variants, numbered 0 to 5.
 */
namespace DragonBones
{
    public enum TweenType
    {
        None = 0,
        Line = 1,
        Curve = 2,
        QuadIn = 3,
        QuadOut = 4,
        QuadInOut = 5
    }
}
