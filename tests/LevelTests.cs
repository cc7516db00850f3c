/*
 * Checks the level screen for one save: the first difficulty's tiles and stars, a locked
 * difficulty title drawn gray, switching to the second difficulty, and a tile tap that opens its
 * info box and records that level as current.
 */
using Xunit;

public class LevelTests
{
    [Fact]
    public void LevelsShowTheirStateAndStarsDifficultiesFollowUnlocksAndATapSelectsTheLevel()
    {
        var game = new GameSession(new { GuideState = "0", UnlockDifficulty1 = "2", UnlockLevel1_1 = "3", UnlockLevel1_2 = "2", Star1_1_1 = "3", Star1_1_2 = "2" });
        string easy = game.Do("send HomeBox LevelOnClick\nwait 1\nshow LevelBox");
        Assert.Contains("sprite=1-1-1", easy);
        Assert.Contains("sprite=star_3", easy);
        Assert.Contains("sprite=star_2", easy);
        Assert.Contains("sprite=1-3-1", easy);
        // Level 4 lies past UnlockLevel1_1 = 3 and shows the -0 variant.
        Assert.Contains("sprite=1-4-0", easy);
        Assert.DoesNotContain("sprite=1-1-2", easy);
        Assert.Contains("titleText \"普通\"\n", easy);
        Assert.Contains("titleText \"困难\" (gray)", easy);

        string normal = game.Do("send LevelBox DifficultyOnSelect 1\nwait 0.3\nshow LevelBox");
        Assert.Contains("sprite=1-1-1", normal);
        Assert.Contains("sprite=1-2-2", normal);
        Assert.Contains("iconSprite sprite=tip-2", normal);
        Assert.Contains("sprite=1-3-0", normal);

        string info = game.Do("send LevelItem002 ItemOnClick\nwait 1\nshow LevelInfoBox");
        Assert.Contains("titleText \"第1章 难度2 第2关\"", info);
        // The id joins chapter, difficulty and level from the title above: chapter 1, difficulty
        // 2, level 2 gives 122.
        Assert.Equal(122, game.Instance("PlayerData").GetCurrentLevelId());
    }
}
