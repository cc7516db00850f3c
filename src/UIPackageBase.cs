using UnityEngine;

/// <summary>
/// UI背包类
/// </summary>
public class UIPackageBase : TabBase
{
    /// <summary>
    /// Default does nothing; subclasses override it.
    /// </summary>
    public virtual void Init()
    {
        
    }
    /// <summary>
    /// 数据初始化
    /// </summary>
    /// <param name="box">UIPackageBox</param>
    public virtual void SetData(PackageBox box)
    {
        
    }
    
}
