/*
 * Keeps one object across scenes and raises AndroidBackKeyEvent when Escape is pressed.
 */
using System;
using UnityEngine;

/// <summary>
/// 跨场景的公共物体，监听安卓返回键（Escape）
/// </summary>
public class PublicSceneObject : MonoSingletonBase<PublicSceneObject>
{
    public event Action AndroidBackKeyEvent;

    /// <summary>
    /// 每次进入场景时调用，清除上一个场景留下的监听
    /// </summary>
    public override void Init()
    {
        DontDestroyOnLoad(gameObject);
        AndroidBackKeyEvent = null;
    }

    private void Update()
    {
        // Polled every frame; with no listeners the key press is ignored.
        if (Input.GetKeyDown(KeyCode.Escape) && AndroidBackKeyEvent != null)
        {
            AndroidBackKeyEvent();
        }
    }
}
