/*
 * Base class for prop effects, with empty virtual hooks for lifecycle, placement and teardown that
 * each effect overrides as needed.
 */
using UnityEngine;

public class PropEffectBase : MonoBehaviour
{
    public virtual void Awake()
    {
    }

    public virtual void Init()
    { }

    public virtual void Start()
    { }

    public virtual void Update()
    { }

    public virtual void SetPos(int x, int y)
    { }

    public virtual void Destroy()
    {
    }

    public virtual void EndEffect()
    {
    }
}
