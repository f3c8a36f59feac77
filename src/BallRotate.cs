using UnityEngine;

/* 球资源旋转脚本 */
public class BallRotate : MonoBehaviour
{
    // Update is called once per frame
    void Update()
    {
        // Two degrees clockwise per frame, so the speed follows frame rate.
        transform.Rotate(new Vector3(0, 0, -2));
    }
}
