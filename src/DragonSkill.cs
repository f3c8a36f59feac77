public class DragonSkill : ISkill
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

    public void Cast(Box2 box)
    {
    }
}
