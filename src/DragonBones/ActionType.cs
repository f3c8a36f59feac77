/*
 * DragonBones action kinds, with Frame and Sound numbered 10 and 11.
 */
namespace DragonBones
{
    public enum ActionType
    {
        Play = 0,
        Frame = 10,
        Sound = 11
    }
}
