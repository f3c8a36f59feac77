/*
 * Contract for objects stepped through AdvanceTime and attached to a WorldClock.
 */
namespace DragonBones
{
    public interface IAnimatable
    {
        void AdvanceTime(float passedTime);
        WorldClock clock { get; set; }
    }
}
