/// <summary>
/// The normal ball has no skill: nothing to set up, always complete.
/// </summary>
public class NormalSkill : ISkill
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
}
