/*
 * Keeps platform switches on an object that survives scene loads and fills them from a JSON
 * resource.
 */
using UnityEngine;

/// <summary>
/// 平台设置，读取Resources/Data/PlatformSetting.json
/// </summary>
public class PlatformSetting : MonoSingletonBase<PlatformSetting>
{
    public PayVersionItemType PayVersionType;
    public bool IsATypeBag;
    public bool IsBTypeBag;
    public bool IsCTypeBag;
    public bool IsShowedMonthCardGift;
    public bool IsShowedChangXiangGift;
    public bool PlayBreathingEffect;

    public override void Init()
    {
        DontDestroyOnLoad(gameObject);
        // FromJsonOverwrite sets only the fields named in the JSON; the rest keep their inspector
        // values.
        JsonUtility.FromJsonOverwrite(Resources.Load<TextAsset>("Data/PlatformSetting").text, this);
    }

    public void ExitGame()
    {
        Application.Quit();
    }
}
