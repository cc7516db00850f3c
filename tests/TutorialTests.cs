/*
 * Runs the tutorial from an empty save, stepping GuideBox from the start button through the level
 * info, gun and fire tips into the game scene. The game pauses on the blood step, where Escape
 * neither closes the guide nor quits. The camera step needs a real drag between press and release.
 * Finishing stores GuideState 0.
 */
using Xunit;

public class TutorialTests
{
    [Fact]
    public void NewSaveRunsTheTutorialFromHomeToTheGameScene()
    {
        var game = new GameSession();
        Assert.Contains("btnStartTran [layer 19]", game.Do("show HomeBox"));
        Assert.Contains("tipText \"点击开始游戏\"", game.Do("show GuideBox"));

        string levelInfo = game.Do("send HomeBox LevelOnClick\nwait 1\nsend LevelItem001 ItemOnClick\nwait 1\nshow GuideBox");
        Assert.Contains("Guide Step=2", levelInfo);
        Assert.Contains("btnGun", levelInfo);
        string start = game.Do("send GuideBox GunOnClick\nsend GuideBox FireOnClick\nshow LevelInfoBox");
        Assert.Contains("Guide Step=3", start);
        Assert.Contains("Guide Step=4", start);
        Assert.Contains("btnStartTran [layer 19] order=100", start);

        string blood = game.Do("send LevelInfoBox StartOnClick\nwait 1\nshow GamePlayerUI\nshow GuideBox");
        Assert.Contains("Guide Step=5", blood);
        Assert.Contains("playerHpTran order=100", blood);
        Assert.True(game.Instance("GameData").IsPause);
        // 524288 is 1 << 19, the guide's layer, and it stays the mask after four Escapes.
        Assert.Contains("GameCamera raycastMask=524288", game.Do("key Escape\nkey Escape\nkey Escape\nkey Escape\nshow GameCamera"));
        Assert.False(game.HasQuit);

        Assert.Contains("Guide Step=6", game.Do("send GuideBox BloodOnClick"));
        // A press and release with no drag between them does not complete the camera step.
        Assert.DoesNotContain("Guide Step=7", game.Do("send GuideBox CameraOnDown\nsend GuideBox CameraOnUp"));
        string fire = game.Do("send GuideBox CameraOnDown\ndrag 100 0\nsend GuideBox CameraOnUp\nshow");
        Assert.Contains("Guide Step=7", fire);
        Assert.Contains("Main Camera rot=(", fire);
        Assert.Contains("Guide Step=8", game.Do("send GamePlayerUI FireOnClick"));

        string end = game.Do("send GamePlayerUI BulletOnClick\nwait 1\nshow GameCamera\nquit");
        Assert.False(game.Instance("GameData").IsPause);
        Assert.DoesNotContain("GuideBox", end);
        Assert.Contains("Gift_FourStar Auto", end);
        // The guide ends by saving GuideState 0, the value the other tests' saves use to skip it.
        Assert.Equal("0", game.Saved()["GuideState"]);
    }
}
