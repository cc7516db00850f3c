/*
 * Publishes the game scene's camera as a static instance set in Awake, and rotates it by adding
 * Euler-angle deltas.
 */
using UnityEngine;

/// <summary>
/// 游戏场景的摄像机
/// </summary>
public class CameraManager : MonoBehaviour
{
    public static CameraManager Instance;

    private void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// 按增量转动摄像机
    /// </summary>
    public void SetCameraEulerAngles(Vector3 delta)
    {
        transform.localEulerAngles += delta;
    }
}
