/*
 * Single-bit side codes that can be OR-ed together; InSide is zero.
 */
using System.Runtime.CompilerServices;

namespace DragonBones
{
    internal enum OutCode
    {
        InSide = 0,
        Left = 1,
        Right = 2,
        Top = 4,
        Bottom = 8
    }
}
