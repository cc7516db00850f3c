using UnityEngine;

/// <summary>
/// 选项卡基类
/// </summary>
public class TabBase : MonoBehaviour
{
    public virtual void ChangeTab(int tabIndex)
    {
    }
}
