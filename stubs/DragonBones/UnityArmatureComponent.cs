// Plain stand-in for the DragonBones runtime's UnityArmatureComponent: nothing is drawn; the
// armature's animation only remembers what it was told to play.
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
        public string lastAnimationName { get; private set; }
        public int playTimes { get; private set; }
        public void Play(string animationName = null, int playTimes = -1) { lastAnimationName = animationName; this.playTimes = playTimes; }
        public void GotoAndPlayByFrame(string animationName, uint frame = 0, int playTimes = -1) => Play(animationName, playTimes);
    }
}
