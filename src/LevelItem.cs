/*
 * Renders one level button on a chapter map as locked, unlocked, or the newest unlocked level,
 * picking sprites from that state and the player's star count. SetData decides the state from
 * PlayerData's unlock progress. The newest level gets an endless bobbing tween on its icon, which
 * is stopped on disable and restarted on enable. A click opens the level info box for this
 * chapter, difficulty and level.
 */
using DG.Tweening;
using UnityEngine;

public class LevelItem : MonoBehaviour
{
    public tk2dSprite btnSprite;
    public tk2dSprite iconSprite;
    public tk2dSprite starSprite;
    public GameObject btnLevel;
    public EasyFontTextMesh btnText;

    private int levelId = 1;
    private int chapterId = 1;
    private int difficultyId = 1;
    private bool unlockState;

    private int currentUnlockDifficulty;
    private int currentUnlockLevel;

    private bool isShowLockAnim = false;
    private Vector3 startPoint;
    private Vector3 endPoint;

    /// <summary>
    /// Must run before SetData, since the tween positions rely on startPoint. The icon bobs between
    /// its rest position and 15 units above it.
    /// </summary>
    public void Init()
    {
        startPoint = iconSprite.transform.localPosition;
        endPoint = startPoint + new Vector3(0, 15, 0);
    }

    public void SetData(int _chapterId,int _levelId,int _difficultyId,bool _unlock)
    {
        chapterId = _chapterId;
        levelId = _levelId;
        difficultyId = _difficultyId;
        unlockState = _unlock;
        btnText.text = levelId.ToString();
        currentUnlockDifficulty= SingletonBase<PlayerData>.Instance.GetChapterUnLockDifficulty(chapterId);
        currentUnlockLevel = SingletonBase<PlayerData>.Instance.GetUnlockLevelState(chapterId, difficultyId);
        if (!unlockState)
        {
            SetLevelState(LevelState.Lock);
        }else if (difficultyId==currentUnlockDifficulty&&levelId==currentUnlockLevel)
        {
            SetLevelState(LevelState.NewUnLock);
        }
        else
        {
            SetLevelState(LevelState.UnLock);
        }
    }

    void ShowLockAnim()
    {
        isShowLockAnim = true;
        iconSprite.transform.DOKill();
        iconSprite.transform.localPosition = startPoint;
        // A yoyo with int.MaxValue loops goes up and back every 0.6 s for as long as the item
        // lives. The DOKill and reset before it prevent stacked tweens.
        iconSprite.transform.DOLocalMove(endPoint, 0.6f).SetEase(Ease.Linear).SetLoops(int.MaxValue,LoopType.Yoyo);
    }

    void HideLockAnim()
    {
        isShowLockAnim = false;
        iconSprite.transform.DOKill();
        iconSprite.transform.localPosition = startPoint;
    }

    void OnEnable()
    {
        if (isShowLockAnim)
        {
            ShowLockAnim();
        }
    }

    /// <summary>
    /// The flag is kept, so OnEnable restarts the tween from startPoint.
    /// </summary>
    void OnDisable()
    {
        if (isShowLockAnim)
        {
            iconSprite.transform.DOKill();
        }
    }

    void SetLevelState(LevelState levelState)
    {
        if (levelState==LevelState.NewUnLock)
        {
            ShowLockAnim();
        }
        else
        {
            HideLockAnim();
        }
        int state = (int)levelState;
        // Sprite names embed the state's integer value. For example, chapter 2, level 5 gives 2-5-
        // followed by that value.
        btnSprite.SetSprite(chapterId + "-" + levelId + "-" + state);
        iconSprite.SetSprite("tip-" + state);
        btnLevel.SetActive(levelState != LevelState.Lock);
        starSprite.gameObject.SetActive(levelState != LevelState.Lock);
        if (levelState != LevelState.Lock)
        {
            int count = SingletonBase<PlayerData>.Instance.GetLevelStarCount(chapterId, difficultyId, levelId);
            starSprite.SetSprite("star_"+count);
        }
    }

    void ItemOnClick()
    {
        if (SingletonBase<PlayerData>.Instance.GetGuideState())
        {
            Util.ChangeLayer(transform, LayerMask.NameToLayer("First"),true);
            Util.ChangeSortLayer(transform, 20);
        }
        AudioManager.Instance.PlaySound(SoundName.Click, 1f);
        LevelInfoBox.Instance.SetData(chapterId, difficultyId, levelId);
        UIManager.Instance.Show(UIBoxType.LevelInfoBox);
    }
}
