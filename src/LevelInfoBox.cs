/*
 * Shows the chosen level and its star count, and starts the game scene. SetData writes the
 * chapter, difficulty and level to PlayerData as well as to the labels. When the box is focused
 * during the guide, it opens the gun step.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// 关卡信息：选中的关卡、出战枪械和火力，开始游戏
/// </summary>
public class LevelInfoBox : UIBoxBase
{
    public static LevelInfoBox Instance;

    public Transform gunContentTran;
    public Transform fireContentTran;
    public Transform btnStartTran;
    public EasyFontTextMesh titleText;
    public EasyFontTextMesh starText;

    public override void Init()
    {
        base.Init();
        Instance = this;
    }

    public void SetData(int chapter, int difficulty, int level)
    {
        SingletonBase<PlayerData>.Instance.SetCurrentSelectChapter(chapter);
        SingletonBase<PlayerData>.Instance.SetCurrentSelectDifficulty(difficulty);
        SingletonBase<PlayerData>.Instance.SetCurrentSelectLevel(level);
        // Example: chapter 2, difficulty 1, level 3 reads "第2章 难度1 第3关".
        titleText.text = "第" + chapter + "章 难度" + difficulty + " 第" + level + "关";
        starText.text = "星级: " + SingletonBase<PlayerData>.Instance.GetLevelStarCount(chapter, difficulty, level);
    }

    public override void GuideFocus()
    {
        base.GuideFocus();
        if (SingletonBase<PlayerData>.Instance.GetGuideState())
        {
            GuideBox.Instance.Show(GuideType.LevelInfoBox_Gun);
        }
    }

    private void StartOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.Click, 1f);
        // The scene name is recorded before LoadScene is called.
        Global.CurrentSceneName = "GameScene";
        SceneManager.LoadScene("GameScene");
    }
}
