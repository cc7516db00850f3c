/*
 * Drives the upgrade box, which OpenUpgradeBox reaches from the package box. Coin and jewel
 * upgrades each raise the selected part by one, charge its cost and add one to achievement slot 0.
 * A part at level 5 shows a full button, and a coin shortfall opens the coin offer without
 * changing parts. A paid one-key purchase sets all six parts to 5. The gun model turns on its own
 * and with horizontal drags.
 */
using Xunit;

public class UpgradeTests
{
    static GameSession OpenUpgradeBox(object save)
    {
        var game = new GameSession(save);
        game.Do("send HomeBox EquipOnClick\nwait 1\nsend gunBox UpgradeOnClick\nwait 1\nkey Escape\nwait 1");
        return game;
    }

    [Fact]
    public void CoinUpgradeTakesTheCostRaisesThePartAndCountsTheAchievement()
    {
        // Gun 12 is owned so the later tab change can upgrade it.
        var game = OpenUpgradeBox(new { GuideState = "0", HaveGun = "11|12" });
        string box = game.Do("show UpgradeBox");
        Assert.Contains("titleText [layer 11] \"沙漠之鹰\"", box);
        Assert.Contains("nameText \"M1911枪头\"", box);
        Assert.Contains("addstabilityText \"+4.00\"", box);
        Assert.Contains("adddamageText \"\"", box);
        // The shown cost of 50 coins is what the upgrade below takes: 2000 - 50 = 1950.
        Assert.Contains("coinText \"50\"", box);
        Assert.Contains("jewelText \"1\"", box);

        string log = game.Do("send UpgradeBox CoinUpgradeOnClick\nshow UpgradeBox");
        Assert.Contains("Gun_UpgradeTimes UpgradeType=Coin", log);
        Assert.Contains("Gun_UpgradeID M1911=枪头", log);
        Assert.Contains("levelText \"1级\"", log);
        Assert.Contains("levelText \"2\"", log);
        dynamic player = game.Instance("PlayerData");
        Assert.Equal(1950, player.GetPropCount((dynamic)game.Enum("PropType", "Coin")));
        Assert.Equal(1, player.GetAchievementCurrentCount(0));

        // GunTabItem1 selects the second part, so the jewel upgrade raises index 1 and the parts
        // read 1, 1, 0, 0, 0, 0.
        game.Do("send GunTabItem1 TabOnClick\nsend UpgradeBox JewelUpgradeOnClick");
        Assert.Equal(new[] { 1, 1, 0, 0, 0, 0 }, (int[])player.GetGunPartsLevel(11));
        Assert.Equal(18, player.GetPropCount((dynamic)game.Enum("PropType", "Jewel")));
        Assert.Equal(2, player.GetAchievementCurrentCount(0));

        // ChangeTab 12 switches to gun 12, and its coin upgrade shows in the package grid after
        // Escape.
        string package = game.Do("send UpgradeBox ChangeTab 12\nsend UpgradeBox CoinUpgradeOnClick\nkey Escape\nwait 1\nshow gunBox");
        Assert.Contains("levelText \"等级: 3/31\"", package);
        Assert.Contains("BtnHaveEquip", package);
    }

    [Fact]
    public void PartAtFiveShowsFullAndShortOfCoinsOpensTheOffer()
    {
        // Part 0 is already at 5, and 10 coins are too few for part 1.
        var game = OpenUpgradeBox(new { GuideState = "0", GunParts11 = "5|0|0|0|0|0", Prop0 = "10" });
        string full = game.Do("show UpgradeBox");
        Assert.Contains("BtnFull", full);
        Assert.DoesNotContain("BtnCoin", full);
        Assert.Contains("titleText \"金币礼包\"", game.Do("send GunTabItem1 TabOnClick\nsend UpgradeBox CoinUpgradeOnClick\nwait 1\nshow PropNotEnoughBox"));
        Assert.Equal(new[] { 5, 0, 0, 0, 0, 0 }, (int[])game.Instance("PlayerData").GetGunPartsLevel(11));
    }

    [Fact]
    public void OneKeyFullLevelSetsEveryPartOnPaymentAndTheModelSpinsOnDrag()
    {
        var game = OpenUpgradeBox(new { GuideState = "0" });
        Assert.Contains("BtnOneKey", game.Do("show UpgradeBox"));
        dynamic box = game.Instance("UpgradeBox");
        // Returns the change in the model's yaw across one command.
        float Turn(string command) { float before = box.CurGunModel.localEulerAngles.y; game.Do(command); return box.CurGunModel.localEulerAngles.y - before; }
        float idle = Turn("wait 0.2"), right = Turn("drag 100 0 UpgradeBox SlideOnDown"), left = Turn("drag -100 0 UpgradeBox SlideOnDown");
        // Dragging right turns the model the opposite way from dragging left, each by more than it
        // turns alone in 0.2 s.
        Assert.True(right < -System.Math.Abs(idle) && left > System.Math.Abs(idle), $"idle {idle}, right {right}, left {left}");
        game.Instance("PayBuild.PayBuildPayManage").SetPaidForTest();
        string paid = game.Do("send UpgradeBox OneKeyFullLevelOnClick\nwait 1\nsend PropNotEnoughBox BuyOnClick\nwait 1\nshow UpgradeBox");
        Assert.Contains("Gift_OneKeyFullLevel Activate", paid);
        Assert.DoesNotContain("BtnOneKey", paid);
        Assert.Equal(new[] { 5, 5, 5, 5, 5, 5 }, (int[])game.Instance("PlayerData").GetGunPartsLevel(11));
        Assert.True(game.Instance("PlayerData").GetOneKeyFullLevel());
    }
}
