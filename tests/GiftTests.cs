/*
 * Tests when AutoGiftChecker offers automatic gift popups. Each test starts a fresh GameSession
 * from a small save and reads either the log, for lines such as "Gift_KuangFeng Auto", or its
 * private static checks, called by reflection. Offers are counted per visit to the level or
 * upgrade box and are held back once owned or for a full gun. They come ahead of the tutorial on
 * the way home and are off in the ShenHe pay version.
 */
using Xunit;

public class GiftTests
{
    /// <summary>
    /// One visit: open the level box, then press Escape twice with a second's wait after each,
    /// returning everything printed so a caller can look for an offer.
    /// </summary>
    static string LevelBoxVisit(GameSession game)
    {
        return game.Do("send HomeBox LevelOnClick\nwait 1\nkey Escape\nwait 1\nkey Escape\nwait 1");
    }

    [Fact]
    public void KuangFengOffersOnLevelBoxVisitsButTheFirstAndNeverWhenOwned()
    {
        var game = new GameSession(new { GuideState = "0" });
        // Before any visit the forecast is false; after the first visit, which offers nothing, it
        // turns true and the counter reads 1, so the second visit brings the KuangFeng popup.
        Assert.False((bool)game.CallStatic("AutoGiftChecker", "ForeseeAutoGiftCheck", game.Enum("PayType", "KuangFeng")));
        Assert.DoesNotContain("Gift_KuangFeng Auto", game.Do("send HomeBox LevelOnClick\nwait 1"));
        Assert.True((bool)game.CallStatic("AutoGiftChecker", "ForeseeAutoGiftCheck", game.Enum("PayType", "KuangFeng")));
        Assert.Equal(1, game.Type("AutoGiftChecker").GetProperty("iEnterLevelBoxTimes").GetValue(null));
        Assert.DoesNotContain("PropNotEnoughBox", game.Do("key Escape\nwait 1\nshow FifthCanvas"));
        string second = game.Do("send HomeBox LevelOnClick\nwait 1\nshow FifthCanvas");
        Assert.Contains("Gift_KuangFeng Auto", second);
        Assert.Contains("titleText \"狂风礼包\"", second);

        // With KuangFeng saved as "1", the second visit, which would otherwise offer, stays
        // silent.
        var owned = new GameSession(new { GuideState = "0", KuangFeng = "1" });
        LevelBoxVisit(owned);
        Assert.DoesNotContain("Gift_KuangFeng Auto", LevelBoxVisit(owned));
    }

    [Fact]
    public void OneKeyFullLevelOffersOnUpgradeVisitsByParameterAAndNeverForAFullGun()
    {
        var game = new GameSession(new { GuideState = "0" });
        dynamic ui = game.Instance("UIManager");
        // Shows the upgrade box four times and expects an offer on visits 1 and 4 only; the log
        // mark limits each check to that visit's output.
        for (int visit = 1; visit <= 4; visit++)
        {
            int mark = game.Log.Length;
            ui.Show((dynamic)game.Enum("UIBoxType", "UpgradeBox"));
            bool offered = game.Log.Substring(mark).Contains("Gift_OneKeyFullLevel Auto");
            Assert.Equal(visit == 1 || visit == 4, offered);
            // An offered visit needs one more Escape than a plain one before the next visit
            // starts.
            game.Do(offered ? "wait 1\nkey Escape\nwait 1\nkey Escape\nwait 1" : "wait 1\nkey Escape\nwait 1");
        }

        // A save whose gun 11 has all six parts at 5 never gets the one-key full-level offer.
        var full = new GameSession(new { GuideState = "0", GunParts11 = "5|5|5|5|5|5" });
        full.Instance("UIManager").Show((dynamic)full.Enum("UIBoxType", "UpgradeBox"));
        Assert.DoesNotContain("Gift_OneKeyFullLevel Auto", full.Log);
    }

    [Fact]
    public void CadenceZeroOffersOnTheFirstVisitOnly()
    {
        var game = new GameSession(new { GuideState = "0" });
        // Calls AutoGiftCheck with cadence a and visit number: with a = 0, visit 1 offers and
        // visit 2 does not.
        bool Check(int a, int visit) { return (bool)game.CallStatic("AutoGiftChecker", "AutoGiftCheck", a, visit); }
        Assert.True(Check(0, 1));
        Assert.False(Check(0, 2));
    }

    [Fact]
    public void HomeFocusPopupsComeAheadOfTheTutorial()
    {
        var cases = new[]
        {
            ("IsCTypeBag", "Gift_TimeLimit Auto", "PropNotEnoughBox"),
            ("IsShowedMonthCardGift", "Gift_MonthCardGift Auto", "MonthCardBox"),
            ("IsShowedChangXiangGift", "Gift_ChangXiangGift Auto", "PropNotEnoughBox"),
        };
        foreach (var (setting, logLine, box) in cases)
        {
            // No save, so the game starts fresh; turning on one PlatformSetting flag and going
            // home must log that gift's popup, show no "Guide Step" line and leave the expected
            // box current.
            var game = new GameSession();
            dynamic platform = game.Instance("PlatformSetting");
            platform.GetType().GetField(setting).SetValue(platform, true);
            int mark = game.Log.Length;
            game.Instance("UIManager").GoHome();
            string log = game.Log.Substring(mark);
            Assert.Contains(logLine, log);
            Assert.DoesNotContain("Guide Step", log);
            Assert.Equal(box, game.Instance("UIManager").CurrentUIBoxType.ToString());
        }
        // A month card bought this month, with the month-card gift flag on, leads to
        // MonthCardRewardBox a second after going home.
        var reward = new GameSession(new { MonthCardGiftState = "1", BuyMonthCardDate = System.DateTime.Now.Month.ToString() });
        reward.Instance("PlatformSetting").IsShowedMonthCardGift = true;
        reward.Instance("UIManager").GoHome();
        reward.Do("wait 1");
        Assert.Equal("MonthCardRewardBox", reward.Instance("UIManager").CurrentUIBoxType.ToString());
    }

    [Fact]
    public void ReviewBuildShowsNoAutomaticGift()
    {
        var game = new GameSession(new { GuideState = "0" });
        dynamic platform = game.Instance("PlatformSetting");
        // In the ShenHe pay version, even with the C-type bag on, no flow logs an automatic offer,
        // the level-box counter stays 0 and the A- and C-type bag checks give false.
        platform.PayVersionType = (dynamic)game.Enum("PayVersionItemType", "ShenHe");
        platform.IsCTypeBag = true;
        LevelBoxVisit(game);
        string log = LevelBoxVisit(game) + game.Do("send HomeBox EquipOnClick\nwait 1\nsend gunBox UpgradeOnClick\nwait 1");
        Assert.DoesNotContain(" Auto", log);
        Assert.Equal(0, game.Type("AutoGiftChecker").GetProperty("iEnterLevelBoxTimes").GetValue(null));
        Assert.False((bool)game.CallStatic("AutoGiftChecker", "IsShowATypeBag", true));
        Assert.False((bool)game.CallStatic("AutoGiftChecker", "IsShowCTypeBag"));
    }

    [Fact]
    public void BagsAndLevelGiftsFollowDifficultyChapterAndLevel()
    {
        var game = new GameSession(new { GuideState = "0" });
        dynamic player = game.Instance("PlayerData");
        game.Instance("PlatformSetting").IsCTypeBag = true;
        // chapter, difficulty, level, A in game, A out of game, B, pass gift, level gift
        var table = new[]
        {
            (1, 1, 1, true, false, true, false, false),
            (1, 1, 2, false, false, false, true, true),
            (1, 1, 3, false, false, true, false, true),
            (1, 1, 5, false, true, false, false, true),
            (1, 2, 1, false, false, false, false, false),
            (2, 1, 3, false, false, false, true, false),
            (3, 2, 4, false, false, false, false, true),
            (4, 1, 2, false, false, false, false, false),
        };
        // Row (1, 1, 1), for example, expects only the in-game A-type bag and the B-type bag; each
        // row sets chapter, difficulty and level before all five checks.
        foreach (var (chapter, difficulty, level, aInGame, aOut, b, pass, gift) in table)
        {
            player.SetCurrentSelectChapter(chapter);
            player.SetCurrentSelectDifficulty(difficulty);
            player.SetCurrentSelectLevel(level);
            Assert.Equal(aInGame, (bool)game.CallStatic("AutoGiftChecker", "IsShowATypeBag", true));
            Assert.Equal(aOut, (bool)game.CallStatic("AutoGiftChecker", "IsShowATypeBag", false));
            Assert.Equal(b, (bool)game.CallStatic("AutoGiftChecker", "IsShowBTypeBag"));
            Assert.Equal(pass, (bool)game.CallStatic("AutoGiftChecker", "IsShowPassGift"));
            Assert.Equal(gift, (bool)game.CallStatic("AutoGiftChecker", "IsShowLevelGift"));
        }
        Assert.True((bool)game.CallStatic("AutoGiftChecker", "IsShowCTypeBag"));
        // Once the time limit is set, the C-type bag check turns false, and a second later
        // FifthCanvas shows the time-limited gift's title.
        player.SetTimeLimit(true);
        Assert.False((bool)game.CallStatic("AutoGiftChecker", "IsShowCTypeBag"));
        Assert.Contains("titleText \"限时礼包\"", game.Do("wait 1\nshow FifthCanvas"));
    }
}
