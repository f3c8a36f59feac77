using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Hands a trigger on this object to the handler set in the prefab, which reads the other collider
/// from TriggerCollision2D.
/// </summary>
public class ColliderMessage : MonoBehaviour
{
    public static Collider2D TriggerCollision2D;
    public UnityEvent onTriggerEnter = new UnityEvent();

    void OnTriggerEnter2D(Collider2D collision)
    {
        TriggerCollision2D = collision;
        onTriggerEnter.Invoke();
    }
}
