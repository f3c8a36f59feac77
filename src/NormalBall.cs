using UnityEngine;

/// <summary>
/// Default ball with only the BaseBall behavior, used for unknown theme indices.
/// </summary>
public class NormalBall : BaseBall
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
