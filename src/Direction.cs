/// <summary>
/// Bit-flag directions whose diagonals combine two flags, e.g. LeftUpper 0xa = Left 0x8 | Upper
/// 0x2.
/// </summary>
public enum Direction
{
    Upper = 0x2,
    Lower = 4,
    Left = 0x8,
    Right = 0x10,
    LeftUpper = 0xa,
    LeftLower = 0xc,
    RightUpper = 0x12,
    RightLower = 20,
}
