/*
 * Ball behaviour hooks for collisions with the bottom, walls, boxes and props, plus callbacks
 * before a shot and after a cycle.
 */
using UnityEngine;

public interface IBall
{
    void OnBottomCollisionEnter(GameObject go = null);

    void OnWallCollisionEnter(GameObject go = null);

    void OnBoxCollisionEnter(Box2 box = null);

    void OnPropCollisionEnter(GameObject go = null);

    void BeforeShot();

    void AfterCycle();
}
