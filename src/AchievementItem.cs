/*
 * Shows one achievement slot in a list and lets the player claim its reward. SetId must be called
 * before Init, because Init looks up the title, description, target, rewards and level by that row
 * id. The index passed to Init picks the slot's stored count and finish flag in PlayerData. Init
 * fills the text, progress bar and up to three reward icons, then picks one of three display
 * states. Claiming grants the rewards, moves the slot to the next level's row or marks it
 * finished, and raises AchievementChangeEvent.
 */
using PathologicalGames;
using System;
using UnityEngine;

public class AchievementItem : MonoBehaviour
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

    /// <summary>
    /// 本成就唯一标识
    /// </summary>
    [HideInInspector]
    public int id;
    /// <summary>
    /// 索引--服务器存储的下标
    /// </summary>
    [HideInInspector]
    public int index;
    /// <summary>
    /// 本成就级别
    /// </summary>
    [HideInInspector]
    public int level;
    /// <summary>
    /// 当前数量
    /// </summary>
    private int currentCount;
    /// <summary>
    /// 目标数量
    /// </summary>
    private int targetCount;
    /// <summary>
    /// 是否累计
    /// </summary>
    private bool isCumulative;

    /// <summary>
    /// 当前领取状态，默认还未领取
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

    public void SetId(int id)
    {
        this.id = id;
    }

    public void Init(int index)
    {
        this.index = index;
        
        // id must already be set by SetId; the level read here decides in GetOnClick whether the
        // slot moves on or finishes.
        level = SingletonBase<AchievementData>.Instance.GetLevel(id);
        targetCount = SingletonBase<AchievementData>.Instance.GetTargetCount(id);
        //当前数量
        this.currentCount = SingletonBase<PlayerData>.Instance.GetAchievementCurrentCount(index);
        //是否累计
        this.isCumulative = SingletonBase<AchievementData>.Instance.GetIsCumulative(id);
        //标题
        titleText.text = SingletonBase<AchievementData>.Instance.GetTitle(id);
        //描述
        descText.text = SingletonBase<AchievementData>.Instance.GetDesc(id).Replace("N", targetCount.ToString());
        //进度文字
        progressText.text = currentCount + "/" + targetCount;
        // The bar is given the remaining share: 3 of 10 done passes 0.7.
        progressBar.SetProgress(1 - currentCount * 1f / targetCount);

        rewardIdArr = SingletonBase<AchievementData>.Instance.GetRewardIdArr(id);
        rewardCountArr = SingletonBase<AchievementData>.Instance.GetRewardCountArr(id);

        // A row may list at most three rewards; the loop after this one touches indices up to 2 of
        // rewardTranArr.
        for (int i = 0; i < rewardIdArr.Length; i++)
        {
            rewardTranArr[i].gameObject.SetActive(true);
            iconSpriteArr[i].SetSprite(SingletonBase<PropData>.Instance.GetIconName(rewardIdArr[i]));
            //对图标缩放
            if (rewardIdArr[i] < 4)
            {
                // Reward ids below 4 keep full icon scale; all others are drawn at half size.
                iconSpriteArr[i].scale = Vector3.one;
            }
            else
            {
                iconSpriteArr[i].scale = Vector3.one * 0.5f;
            }
            //数量
            int countUnit = rewardCountArr[i] / 1000;
            // Amounts of 1000 or more show whole thousands with 千 and drop the rest: 2500 shows as
            // 2千, 999 as 999.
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
            // The sprite name comes from the lowercased quality name, so each quality value needs
            // a matching prop_..._bg sprite.
            bgSpriteArr[i].SetSprite("prop_" + propQuality.ToString().ToLower() + "_bg");
        }

        for (int i = rewardIdArr.Length; i < 3; i++)
        {
            rewardTranArr[i].gameObject.SetActive(false);
        }

        //获取当前状态
        int finishState = SingletonBase<PlayerData>.Instance.GetAchievementFinishState(index);
        // A finish flag of 1 wins over the count; otherwise comparing the count with the target
        // chooses between in progress and claimable.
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
        // Each case leaves one of the three containers active; RewardContent is not toggled by any
        // state.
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

    private void GetOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.Click, 1f);
        for (int i = 0; i < rewardIdArr.Length; i++)
        {
            // Reward id 1 maps to the PropType with value 0.
            SingletonBase<PlayerData>.Instance.AddPropCount((PropType)rewardIdArr[i] - 1, rewardCountArr[i]);
        }
        // Levels 1 and 2 move the slot to the next row id and also advance this item's id. Only
        // non-cumulative rows restart the count at zero, so a cumulative count carries into the
        // next level. Level 3 sets the finish flag instead.
        if (level < 3)
        {
            //非累积成就
            if (!isCumulative)
            {
                //达成当前目标，重置为零
                SingletonBase<PlayerData>.Instance.SetAchievementCurrentCount(index, 0);
            }
            //当前编号+1
            SingletonBase<PlayerData>.Instance.SetAchievementCurrentId(index, ++id);
        }
        else
        {
            //如果已经到最后一项，存储已经完成的状态
            SingletonBase<PlayerData>.Instance.SetAchievementFinishState(index, 1);
        }
        // Listeners receive the slot index, not the row id.
        if (SingletonBase<GameData>.Instance.AchievementChangeEvent != null)
        {
            SingletonBase<GameData>.Instance.AchievementChangeEvent(index);
        }
    }

}
