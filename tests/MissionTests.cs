/*
 * Drives daily tasks and achievements through the mission box. Daily progress comes from the save
 * and reads as zero when the saved date is not today. Claiming a task grants coins, logs it and
 * advances the finish-all row. Achievements sit in 24 slots of three rows each. Slots builds the
 * pipe-separated save strings for them, and AchievementCheckManager.Check feeds progress by type.
 */
using System;
using System.Linq;
using Xunit;

public class MissionTests
{
    static string Slots(Func<int, int> value) { return string.Join("|", Enumerable.Range(0, 24).Select(value)); }

    [Fact]
    public void DailyTasksResetOnANewDayAndAClaimGrantsAndCountsTowardFinishAll()
    {
        // The saved date is a day old, so slot 1's saved count 2 and claimed state 1 both read
        // back as 0.
        var yesterday = new GameSession(new { GuideState = "0", DailyDateTime = DateTime.Now.AddDays(-1).ToString(), DailyCount = "0|2|0|0|0|0", DailyState = "0|1|0|0|0|0" });
        Assert.Equal(0, yesterday.Instance("PlayerData").GetDailyCurrentCount(1));
        Assert.Equal(0, yesterday.Instance("PlayerData").GetDailyCurrentState(1));

        var game = new GameSession(new { GuideState = "0", DailyDateTime = DateTime.Now.ToString(), DailyCount = "0|2|0|0|0|0", DailyState = "0|0|0|0|0|0" });
        // A finished but unclaimed task puts the tip marker on HomeBox; it is gone once that task
        // is claimed at the end.
        Assert.Contains("tipSprite", game.Do("show HomeBox"));
        string row = game.Do("send HomeBox MissionOnClick\nwait 1\nshow DailyItem002");
        Assert.Contains("descText \"满血通过2个关卡\"", row);
        Assert.Contains("BtnContent", row);

        // Claiming logs the task with level 111 and moves DailyItem001, the finish-all row, to
        // 1/5.
        string claimed = game.Do("send DailyItem002 GetOnClick\nshow DailyItem002\nshow DailyItem001/progressText");
        Assert.Contains("Mission_Manxue Level=111", claimed);
        Assert.Contains("FinishContent", claimed);
        Assert.Contains("progressText \"1/5\"", claimed);
        dynamic player = game.Instance("PlayerData");
        // Starting coins are 2000, so the claim granted 800.
        Assert.Equal(2800, player.GetPropCount((dynamic)game.Enum("PropType", "Coin")));
        Assert.Equal(1, player.GetDailyCurrentState(1));
        Assert.DoesNotContain("tipSprite", game.Do("key Escape\nwait 1\nshow HomeBox"));
    }

    [Fact]
    public void AchievementsProgressClaimMoveToTheNextLevelAndFinishAfterTheThird()
    {
        var game = new GameSession(new { GuideState = "0" });
        game.Do("send HomeBox MissionOnClick\nwait 1\nsend MissionBox ChangeTab 1");
        dynamic checker = game.Instance("AchievementCheckManager");
        dynamic player = game.Instance("PlayerData");
        checker.Check((dynamic)game.Enum("AchievementType", "Upgrade_Count"), 1);
        // Type value 7 feeds slot 6. Reporting 3 and then 2 leaves the count at 3, so this type
        // keeps the highest value rather than a sum.
        checker.Check((dynamic)Enum.ToObject(game.Type("AchievementType"), 7), 3);
        checker.Check((dynamic)Enum.ToObject(game.Type("AchievementType"), 7), 2);
        Assert.Equal(3, player.GetAchievementCurrentCount(6));
        Assert.Contains("BtnContent", game.Do("show AchievementItem007"));

        // Claiming moves slot 0 to its second row, which keeps the earlier upgrade report as 1/5.
        // Slot 6 moves to a row that starts at 0/4.
        string next = game.Do("send AchievementItem001 GetOnClick\nsend AchievementItem007 GetOnClick\nshow AchievementItem001\nshow AchievementItem007");
        Assert.Contains("titleText \"升级达人Ⅱ\"", next);
        Assert.Contains("progressText \"1/5\"", next);
        Assert.Contains("progressText \"0/4\"", next);
        // The two claims together add 1000 to the starting 2000.
        Assert.Equal(3000, player.GetPropCount((dynamic)game.Enum("PropType", "Coin")));
        // Row ids run three per slot, with slot i starting at i*3+1, so the claims move slot 0
        // from 1 to 2 and slot 6 from 19 to 20.
        int[] ids = player.GetAchievementCurrentId();
        Assert.Equal(new[] { 2, 20 }, new[] { ids[0], ids[6] });

        // 收藏家 (slot 6) at its last row with the target reached, 升级达人 still at row 1
        var last = new GameSession(new { GuideState = "0", AchievementId = Slots(i => i == 6 ? 21 : i * 3 + 1), AchievementCount = Slots(i => i == 6 ? 8 : 0), AchievementFinish = Slots(i => 0) });
        // Row 21 is the third row of slot 6, so claiming it marks the slot finished instead of
        // moving on.
        string finished = last.Do("send HomeBox MissionOnClick\nwait 1\nsend MissionBox ChangeTab 1\nsend AchievementItem007 GetOnClick\nshow AchievementItem007");
        Assert.Contains("FinishContent", finished);
        dynamic lastPlayer = last.Instance("PlayerData");
        Assert.Equal(1, lastPlayer.GetAchievementFinishState(6));
        dynamic lastChecker = last.Instance("AchievementCheckManager");
        lastChecker.Check((dynamic)last.Enum("AchievementType", "Upgrade_Count"), 1);
        lastChecker.Check((dynamic)Enum.ToObject(last.Type("AchievementType"), 7), 9);
        // The finished slot ignores the report of 9 and stays at 8, while slot 0 still counts.
        Assert.Equal(new[] { 1, 8 }, new int[] { lastPlayer.GetAchievementCurrentCount(0), lastPlayer.GetAchievementCurrentCount(6) });
    }
}
