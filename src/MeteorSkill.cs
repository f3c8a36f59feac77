public class MeteorSkill : ISkill
{
    public void Init()
    {
    }

    public void Reset()
    {
    }

    public bool EffectComplete()
    {
        return true;
    }

    public void Destroy()
    {
    }

    public static bool CanCastOrNot()
    {
        return false;
    }

    public void Cast(Box2 box)
    {
    }
}
