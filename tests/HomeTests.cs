/*
 * Tests the purchase side of the home screen through GameSession saves and console commands. It
 * covers which offer buttons a save shows and how they vanish once bought. It covers how the
 * month-card button and its saved state follow the purchase month and auto-renew. It covers how a
 * saved order reissue grants its reward once. Saved values are read back from the file that quit
 * writes.
 */
using System;
using System.Collections.Generic;
using Xunit;

public class HomeTests
{
    [Fact]
    public void OfferButtonsShowWhileNotOwnedAndHideWhenBought()
    {
        var game = new GameSession(new { GuideState = "0", JiaoCha = "1" });
        string home = game.Do("show HomeBox");
        // JiaoCha is saved as owned; ChangXiang shows only after its PlatformSetting flag is set
        // and the button refreshed.
        Assert.Contains("btnTimeLimit", home);
        Assert.Contains("btnKuangFeng", home);
        Assert.DoesNotContain("btnChangXiang", home);
        Assert.DoesNotContain("btnJiaoCha", home);
        Assert.DoesNotContain("btnBaoYue", home);
        game.Instance("PlatformSetting").IsShowedChangXiangGift = true;
        game.Instance("HomeBox").SetChangXiangButton();
        Assert.Contains("btnChangXiang", game.Do("show HomeBox"));

        // Makes payments succeed, then buys the KuangFeng gift through PropNotEnoughBox; the
        // button check reads only after the last "> show HomeBox", so earlier output that still
        // has the button does not count.
        game.Instance("PayBuild.PayBuildPayManage").SetPaidForTest();
        string bought = game.Do("send HomeBox KuangFengOnClick\nwait 1\nshow PropNotEnoughBox\nsend PropNotEnoughBox BuyOnClick\nwait 1\nshow HomeBox");
        Assert.Contains("CollectInfoEvent: Gift_KuangFeng Activate Level=111", bought);
        Assert.Contains("titleText \"狂风礼包\"", bought);
        Assert.Contains("PayBuild: pay request 3: paid", bought);
        Assert.DoesNotContain("btnKuangFeng", bought.Substring(bought.LastIndexOf("> show HomeBox")));
        // After the purchase the owned gun list reads 11, 32, 42.
        Assert.Equal(new[] { 11, 32, 42 }, ((List<int>)game.Instance("PlayerData").GetPlayerHaveGun()).ToArray());

        game.Do("send HomeBox ChangXiangOnClick\nwait 1\nsend PropNotEnoughBox BuyOnClick\nwait 1");
        Assert.DoesNotContain("btnChangXiang", game.Do("show HomeBox"));
        // Buying ChangXiang hides its button and leaves exactly one amulet.
        Assert.Single(game.Instance("AmuletManager").AmuletArr);
    }

    [Fact]
    public void MonthCardButtonFollowsPurchaseMonthAndAutoRenew()
    {
        // earlier is last month, wrapping January to 12.
        int month = DateTime.Now.Month, earlier = month == 1 ? 12 : month - 1;
        var cases = new[]
        {
            (state: "0", date: "0", renew: "0", sprite: "btn_monthcard_gift_before", collider: true, stateAfter: "0"),
            (state: "1", date: month.ToString(), renew: "0", sprite: "btn_monthcard_gift_after", collider: false, stateAfter: "1"),
            (state: "1", date: earlier.ToString(), renew: "1", sprite: "btn_monthcard_gift_after", collider: false, stateAfter: "1"),
            (state: "1", date: earlier.ToString(), renew: "0", sprite: "btn_monthcard_gift_before", collider: true, stateAfter: "0"),
        };
        foreach (var c in cases)
        {
            var game = new GameSession(new { GuideState = "0", MonthCardGiftState = c.state, BuyMonthCardDate = c.date, MonthCardGiftAutoRenewState = c.renew, MonthCardGiftRewardsState = "1" });
            game.Instance("PlatformSetting").IsShowedMonthCardGift = true;
            game.Instance("HomeBox").SetMonthCardButton();
            string button = game.Do("show btnBaoYue");
            Assert.Contains("sprite=" + c.sprite, button);
            Assert.Equal(!c.collider, button.Contains("collider off"));
            game.Do("quit");
            Assert.Equal(c.stateAfter, game.Saved()["MonthCardGiftState"]);
            // The rewards state drops to "0" only for an auto-renewed card bought before this
            // month: case three gives "0", while case four keeps "1" but its card state falls to
            // "0".
            Assert.Equal(c.renew == "1" && c.date != month.ToString() ? "0" : "1", game.Saved()["MonthCardGiftRewardsState"]);
        }
        var buy = new GameSession(new { GuideState = "0" });
        Assert.Contains("Gift_MonthCardGift Activate", buy.Do("send HomeBox BaoYueOnClick\nwait 1"));
        Assert.Contains("MonthCardBox001", buy.Do("show SecondCanvas"));
    }

    [Fact]
    public void PaidOrderIsReissuedOnce()
    {
        // Reissuing pay index 9 shows the ChangXiang gift with x5000 and the amulet on
        // FifthCanvas; the save then records Prop0 as 7000, the reward as taken and ChangXiang as
        // owned.
        var game = new GameSession(new { GuideState = "0", IsHasOrderReissue = "1", OrderReissuePayIndex = "9" });
        string shown = game.Do("show FifthCanvas\nquit");
        Assert.Contains("titleText \"畅想礼包\"", shown);
        Assert.Contains("countText \"x5000\"", shown);
        Assert.Contains("sprite=amulet", shown);
        var saved = game.Saved();
        Assert.Equal("7000", saved["Prop0"]);
        Assert.Equal("1", saved["IsGetOrderReissueReward"]);
        Assert.Equal("1", saved["ChangXiangGiftState"]);

        // Restarting from that exact save must neither reissue again nor add a second amulet.
        var again = new GameSession(saved);
        Assert.DoesNotContain("OrderReissueReward", again.Do("wait 1\nshow FifthCanvas"));
        Assert.Single(again.Instance("AmuletManager").AmuletArr);
    }

    [Fact]
    public void ReissueSkipsPayIndex14AndGrantsAGunPackAndTheSavedGunsFullParts()
    {
        // Pay index 14 is skipped: no reissue popup appears.
        var skipped = new GameSession(new { GuideState = "0", IsHasOrderReissue = "1", OrderReissuePayIndex = "14" });
        Assert.DoesNotContain("OrderReissueReward", skipped.Do("wait 1\nshow FifthCanvas"));

        // Index 6 grants one-key full level for saved weapon 12, so after the upgrade box visit
        // gun 12's six parts are saved at 5.
        var full = new GameSession(new { GuideState = "0", IsHasOrderReissue = "1", OrderReissuePayIndex = "6", HaveGun = "11|12", OrderReissueOneKeyFullWeaponId = "12" });
        Assert.Contains("titleText \"一键满级\"", full.Do("show FifthCanvas"));
        Assert.Contains("BtnCoin", full.Do("key Escape\nsend HomeBox EquipOnClick\nwait 1\nsend gunBox UpgradeOnClick\nwait 1\nshow UpgradeBox\nquit"));
        Assert.Equal("5|5|5|5|5|5", full.Saved()["GunParts12"]);

        // Index 2 adds gun 41 to the owned 11 and 22, saves Prop1 as 120 and marks JiaoCha owned,
        // so its button stays hidden.
        var guns = new GameSession(new { GuideState = "0", IsHasOrderReissue = "1", OrderReissuePayIndex = "2", HaveGun = "11|22" });
        Assert.DoesNotContain("btnJiaoCha", guns.Do("show HomeBox\nquit"));
        var saved = guns.Saved();
        Assert.Equal("11|22|41", saved["HaveGun"]);
        Assert.Equal("120", saved["Prop1"]);
        Assert.Equal("1", saved["JiaoCha"]);
    }
}
