/*
 * Shows one daily task in a list and lets the player claim its reward once per day. Init takes the
 * task index and uses index + 1 as the DailyData row id. It reads the stored count and claim state
 * from PlayerData and fills the text, progress bar and up to three reward icons, then chooses one
 * of three display states. Claiming grants the rewards and stores the claim. Every task except
 * index 0 also adds one step toward the finish-all task. The claim then sends an analytics event
 * for its task type and raises DailyChangeEvent.
 */
using System;
using UnityEngine;

public class DailyItem : MonoBehaviour
{
    /// <summary>
    /// 标题
    /// </summary>
    public EasyFontTextMesh titleText;
    /// <summary>
    /// 描述
    /// </summary>
    public EasyFontTextMesh descText;

    /// <summary>
    /// 进度文字
    /// </summary>
    public EasyFontTextMesh progressText;

    public Transform[] rewardTranArr;

    public tk2dSprite[] iconSpriteArr;
    /// <summary>
    /// 图标背景
    /// </summary>
    public tk2dSprite[] bgSpriteArr;
    /// <summary>
    /// 数量文字
    /// </summary>
    public EasyFontTextMesh[] countTextArr;

    /// <summary>
    /// 进度条
    /// </summary>
    public ProgressBarNoMask progressBar;

    #region 各状态容器
    /// <summary>
    /// 按钮内容，
    /// </summary>
    public GameObject BtnContent;
    /// <summary>
    /// 奖励内容
    /// </summary>
    public GameObject RewardContent;
    /// <summary>
    /// 进度内容
    /// </summary>
    public GameObject ProgressContent;
    /// <summary>
    /// 完成内容
    /// </summary>
    public GameObject FinishContent;
    #endregion

    /// <summary>
    /// 本成就唯一标识
    /// </summary>
    private int id;
    /// <summary>
    /// 索引--服务器存储的下标
    /// </summary>
    private int index;
    /// <summary>
    /// 当前数量
    /// </summary>
    private int currentCount;
    /// <summary>
    /// 目标数量
    /// </summary>
    private int targetCount;

    /// <summary>
    /// 奖励状态，默认还未领取
    /// </summary>
    public GetState getState;
    /// <summary>
    /// 缓存奖励编号数组
    /// </summary>
    private int[] rewardIdArr;
    /// <summary>
    /// 缓存奖励数量数组
    /// </summary>
    private int[] rewardCountArr;

    public void Init(int index)
    {
        // Row ids are 1-based while PlayerData slots are 0-based, so index 0 reads row 1.
        this.id = index + 1;
        this.index = index;
        //目标数量
        this.targetCount = SingletonBase<DailyData>.Instance.GetTargetCount(id);
        //当前数量
        this.currentCount = SingletonBase<PlayerData>.Instance.GetDailyCurrentCount(index);
        //标题
        titleText.text = SingletonBase<DailyData>.Instance.GetTitle(id);
        //描述
        descText.text = SingletonBase<DailyData>.Instance.GetDesc(id).Replace("N", targetCount.ToString());
        //进度文字
        progressText.text = currentCount + "/" + targetCount;
        // The bar is given the remaining share: 2 of 5 done passes 0.6.
        progressBar.SetProgress(1 - currentCount * 1f / targetCount);

        rewardIdArr = SingletonBase<DailyData>.Instance.GetRewardIdArr(id);
        rewardCountArr = SingletonBase<DailyData>.Instance.GetRewardCountArr(id);

        // A row may list at most three rewards; the loop after this one touches indices up to 2 of
        // rewardTranArr.
        for (int i = 0; i < rewardIdArr.Length; i++)
        {
            rewardTranArr[i].gameObject.SetActive(true);
            iconSpriteArr[i].SetSprite(SingletonBase<PropData>.Instance.GetIconName(rewardIdArr[i]));
            //对图标缩放
            if (rewardIdArr[i] < 4)
            {
                // Reward ids below 4 use full icon scale, all others half.
                iconSpriteArr[i].scale = Vector3.one;
            }
            else
            {
                iconSpriteArr[i].scale = Vector3.one * 0.5f;
            }
            //数量
            int countUnit = rewardCountArr[i] / 1000;
            // Only whole thousands are shown: 1500 shows as 1千, 800 as 800.
            if (countUnit > 0)
            {
                countTextArr[i].text = countUnit + "千";
            }
            else
            {
                countTextArr[i].text = rewardCountArr[i].ToString();
            }
            //背景
            PropQualityType propQuality = SingletonBase<PropData>.Instance.GetPropQualityType(rewardIdArr[i]);
            // A prop_<quality>_bg sprite is needed for every lowercased quality name.
            bgSpriteArr[i].SetSprite("prop_" + propQuality.ToString().ToLower() + "_bg");
        }

        for (int i = rewardIdArr.Length; i < 3; i++)
        {
            rewardTranArr[i].gameObject.SetActive(false);
        }

        //获取当前状态
        int finishState = SingletonBase<PlayerData>.Instance.GetDailyCurrentState(index);
        // A stored claim state of 1 wins over the count; otherwise comparing the count with the
        // target chooses between in progress and claimable.
        if (finishState == 1)
        {
            getState = GetState.AfterGet;
        }
        else if (currentCount < targetCount)
        {
            getState = GetState.BeforeGet;
        }
        else
        {
            getState = GetState.NowGet;
        }
        SetGetState();
    }

    private void SetGetState()
    {
        // Each case leaves one of the three containers active; RewardContent is left as it is.
        switch (getState)
        {
            case GetState.BeforeGet:
                BtnContent.SetActive(false);
                FinishContent.SetActive(false);
                ProgressContent.SetActive(true);
                break;
            case GetState.NowGet:
                BtnContent.SetActive(true);
                FinishContent.SetActive(false);
                ProgressContent.SetActive(false);
                break;
            case GetState.AfterGet:
                BtnContent.SetActive(false);
                FinishContent.SetActive(true);
                ProgressContent.SetActive(false);
                break;
        }
    }

    #region 领取按钮
    private void GetOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.Click, 1f);
        for (int i = 0; i < rewardIdArr.Length; i++)
        {
            // Reward id 1 maps to the PropType with value 0.
            SingletonBase<PlayerData>.Instance.AddPropCount((PropType)rewardIdArr[i] - 1, rewardCountArr[i]);
        }
        //存储已经完成的状态
        SingletonBase<PlayerData>.Instance.SetDailyCurrentState(index, 1);

        //如果领取的不是完成所有每日任务，则检测是否全部完成
        if (index != 0)
        {
            // The claim adds 1 to the finish-all task's count through the same Check path that
            // game events use.
            MonoSingletonBase<DailyCheckManager>.Instance.Check(DailyType.FinishAllDaily, 1);
        }

        // (DailyType)index + 1 gives the enum value index + 1, the inverse of the index mapping in
        // DailyCheckManager.Check.
        switch ((DailyType)index + 1)
        {
            case DailyType.FinishAllDaily:
                // Every case sends the player's current level id under the Level key.
                CollectInfoEvent.SendEvent(CollectInfoEventType.Mission_Complete, new string[] { "Level", SingletonBase<PlayerData>.Instance.GetCurrentLevelId().ToString() });
                break;
            case DailyType.FullBloodPassLevel_Count:
                CollectInfoEvent.SendEvent(CollectInfoEventType.Mission_Manxue, new string[] { "Level", SingletonBase<PlayerData>.Instance.GetCurrentLevelId().ToString() });
                break;
            case DailyType.PassLevel_Count:
                CollectInfoEvent.SendEvent(CollectInfoEventType.Mission_Guanka, new string[] { "Level", SingletonBase<PlayerData>.Instance.GetCurrentLevelId().ToString() });
                break;
            case DailyType.HeadShoot_Count:
                CollectInfoEvent.SendEvent(CollectInfoEventType.Mission_Jishu, new string[] { "Level", SingletonBase<PlayerData>.Instance.GetCurrentLevelId().ToString() });
                break;
            case DailyType.Kill_Count:
                CollectInfoEvent.SendEvent(CollectInfoEventType.Mission_Xunlian, new string[] { "Level", SingletonBase<PlayerData>.Instance.GetCurrentLevelId().ToString() });
                break;
            case DailyType.UseBullet_Count:
                CollectInfoEvent.SendEvent(CollectInfoEventType.Mission_Houqin, new string[] { "Level", SingletonBase<PlayerData>.Instance.GetCurrentLevelId().ToString() });
                break;
        }

        if (SingletonBase<GameData>.Instance.DailyChangeEvent != null)
        {
            // Listeners receive the task index.
            SingletonBase<GameData>.Instance.DailyChangeEvent(index);
        }
    }
    #endregion
}
