/// <summary>
/// 开启奖励管理，只保持自身跨场景存在
/// </summary>
public class OpenAwardManager : MonoSingletonBase<OpenAwardManager>
{
    public override void Init()
    {
        // Keeps this object alive across scene loads once Instance first creates it.
        DontDestroyOnLoad(gameObject);
    }
}
