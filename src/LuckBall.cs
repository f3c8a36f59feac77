using UnityEngine;

/// <summary>
/// Has no per-hit hooks; its effect relies on LuckSkill from InitSkill.
/// </summary>
public class LuckBall : BaseBall
{

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
