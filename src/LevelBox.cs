/*
 * The level-select box for one chapter. Init reads the saved chapter and difficulty, then spawns
 * eight level items in a four-by-two grid and three difficulty drop-down items from UIItemPool.
 * SetLevelData enables difficulties up to the chapter's unlocked count and opens levels up to the
 * saved count for the chosen difficulty. It runs again when a difficulty is picked and each time
 * the box regains focus.
 */
using System.Collections.Generic;
using PathologicalGames;
using UnityEngine;

/// <summary>
/// 选关界面：当前章节的关卡和难度下拉项
/// </summary>
public class LevelBox : UIBoxBase
{
    public static LevelBox Instance;

    public Transform levelContainer;
    public Transform dropDownContainer;

    private const int levelCount = 8;
    private const int difficultyCount = 3;
    private int chapterId;
    private int difficultyId;
    private List<LevelItem> levelList = new List<LevelItem>();
    private List<DropDownItem> dropDownList = new List<DropDownItem>();

    public override void Init()
    {
        base.Init();
        Instance = this;
        SpawnPool itemPool = PoolManager.Pools["UIItemPool"];
        chapterId = SingletonBase<PlayerData>.Instance.GetCurrentSelectChapter();
        difficultyId = SingletonBase<PlayerData>.Instance.GetCurrentSelectDifficulty();
        for (int i = 0; i < levelCount; i++)
        {
            Transform itemTran = itemPool.Spawn("LevelItem");
            itemTran.parent = levelContainer;
            // Columns are 160 apart from x = -240, and rows are 160 apart from y = 80. For
            // example, i = 5 is column 1, row 1, at (-80, -80).
            itemTran.localPosition = new Vector3(-240 + i % 4 * 160, 80 - i / 4 * 160, 0);
            LevelItem levelItem = itemTran.GetComponent<LevelItem>();
            levelItem.Init();
            levelList.Add(levelItem);
        }
        string[] titles = { "简单", "普通", "困难" };
        for (int i = 0; i < difficultyCount; i++)
        {
            Transform itemTran = itemPool.Spawn("DropDownItem");
            itemTran.parent = dropDownContainer;
            // Drop-down items stack downward 50 apart from the container origin.
            itemTran.localPosition = new Vector3(0, -i * 50, 0);
            DropDownItem dropDownItem = itemTran.GetComponent<DropDownItem>();
            // Indices are zero-based, and DifficultyOnSelect adds 1 to form the difficulty id, so
            // the ids run from 1 to 3.
            dropDownItem.downItem.Index = i;
            dropDownItem.titleText.text = titles[i];
            dropDownList.Add(dropDownItem);
        }
        SetLevelData();
    }

    /// <summary>
    /// 按存档的开启情况设置难度项和关卡
    /// </summary>
    private void SetLevelData()
    {
        int unlockDifficulty = SingletonBase<PlayerData>.Instance.GetChapterUnLockDifficulty(chapterId);
        for (int i = 0; i < difficultyCount; i++)
        {
            // With two difficulties unlocked, items 0 and 1 are enabled and item 2 is not.
            dropDownList[i].SetState(i + 1 <= unlockDifficulty);
        }
        int unlockLevel = SingletonBase<PlayerData>.Instance.GetUnlockLevelState(chapterId, difficultyId);
        for (int i = 0; i < levelCount; i++)
        {
            // Level numbers are one-based, so with unlockLevel 3, levels 1 to 3 are open and
            // levels 4 to 8 are locked.
            levelList[i].SetData(chapterId, i + 1, difficultyId, i + 1 <= unlockLevel);
        }
    }

    /// <summary>
    /// 下拉菜单选中一项，参数为该项的Index
    /// </summary>
    private void DifficultyOnSelect(int index)
    {
        AudioManager.Instance.PlaySound(SoundName.Click, 1f);
        difficultyId = dropDownList[index].Index + 1;
        SetLevelData();
    }

    public override void CurrentFocusPanel()
    {
        base.CurrentFocusPanel();
        // Re-reads the saved unlock state each time the box regains focus.
        SetLevelData();
    }

    public override void GuideFocus()
    {
        base.GuideFocus();
        // Counts entries into this box for AutoGiftChecker.
        AutoGiftChecker.iEnterLevelBoxTimes++;
    }
}
