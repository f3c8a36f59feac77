/// <summary>
/// Three adaptation modes, Down, Y1 and Y2, numbered 0 to 2 implicitly.
/// </summary>
public enum AdaptationType
{
    Down,Y1,Y2
}
