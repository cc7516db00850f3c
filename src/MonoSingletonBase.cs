/*
 * Lazily supplies one T per type. The first read of Instance finds an object named after T, or
 * creates one, caches its component and calls Init. Because the component is cached before Init,
 * Init can read Instance without recursing.
 */
using UnityEngine;

/// <summary>
/// MonoBehaviour单例基类：查找场景中的T，没有则创建一个带T的物体；先设置单例再调用一次Init
/// </summary>
public class MonoSingletonBase<T> : MonoBehaviour where T : MonoSingletonBase<T>
{
    private static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject obj = GameObject.Find(typeof(T).Name);
                instance = obj != null ? obj.GetComponent<T>() : null;
                if (instance == null)
                {
                    instance = new GameObject(typeof(T).Name).AddComponent<T>();
                }
                instance.Init();
            }
            return instance;
        }
    }

    public virtual void Init()
    {
    }
}
