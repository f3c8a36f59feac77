// Plain stand-in for the DragonBones runtime's UnityArmatureComponent: nothing is drawn.
namespace DragonBones
{
    public class UnityArmatureComponent : UnityEngine.MonoBehaviour
    {
        Armature _armature;
        public Armature armature => _armature ?? (_armature = new Armature());
    }

    public class Armature
    {
        public readonly Animation animation = new Animation();
    }

    public class Animation
    {
        public void Play(string animationName = null, int playTimes = -1) { }
        /// <summary>
        /// The frame is ignored here, unlike DragonBones, which starts playback at that frame.
        /// </summary>
        public void GotoAndPlayByFrame(string animationName, uint frame = 0, int playTimes = -1) => Play(animationName, playTimes);
    }
}
