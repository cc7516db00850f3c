/*
 * Drives the shop's coin and gift tabs and its purchase flow. Items are laid out by what they
 * contain, and packs the save marks as bought are left out. A tap either asks first through
 * PropNotEnoughBox or pays at once, depending on ShopSecondSure in PayJsonData. A paid request
 * grants the items, marks the pack owned and shifts the remaining items.
 */
using System.Collections.Generic;
using System.Reflection;
using Xunit;

public class ShopTests
{
    [Fact]
    public void TabsLayOutItemsByContentAndLeaveOutBoughtPacks()
    {
        // NewPlayer set to 1 marks the starter pack bought, so the gift tab leaves it out.
        var game = new GameSession(new { GuideState = "0", NewPlayer = "1" });
        string coin = game.Do("send HomeBox ShopOnClick\nwait 1\nshow ShopBox");
        Assert.Contains("oneContent\n        oneIconSprite sprite=icon_coin\n        oneCountText \"x10000\"", coin);
        Assert.Contains("titleText \"双倍金币\"", coin);
        Assert.Contains("buyText \"10元购买\"", coin);
        Assert.DoesNotContain("giftContainer", coin);

        string gift = game.Do("send ShopBox ChangeTab 1\nshow ShopBox");
        Assert.Contains("twoPropContent", gift);
        Assert.Contains("gunNameText2 \"巴雷特\"", gift);
        Assert.DoesNotContain("新手礼包", gift);
    }

    [Fact]
    public void BuyingAsksFirstOrPaysDirectlyAndUnpaidGrantsNothing()
    {
        var game = new GameSession(new { GuideState = "0" });
        // With confirmation on by default, the tap opens an offer. Only its buy button sends
        // request 7, which stays unpaid.
        string offer = game.Do("send HomeBox ShopOnClick\nwait 1\nsend ShopItem001 BuyOnClick\nwait 1\nshow PropNotEnoughBox\nsend PropNotEnoughBox BuyOnClick");
        Assert.Contains("titleText \"金币礼包\"", offer);
        Assert.Contains("PayBuild: pay request 7: unpaid, no answer", offer);

        // ShopSecondSure is a field of the private payJson object, so it is reached by reflection.
        object payJson = game.Type("PayJsonData").GetField("payJson", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(game.Instance("PayJsonData"));
        payJson.GetType().GetField("ShopSecondSure").SetValue(payJson, false);
        // Without confirmation the tap pays directly as request 8, and the shop stays current.
        Assert.Contains("PayBuild: pay request 8: unpaid", game.Do("key Escape\nwait 1\nsend ShopItem002 BuyOnClick"));
        Assert.Equal("ShopBox", game.Instance("UIManager").CurrentUIBoxType.ToString());
        // Neither unpaid request changed the starting 2000 coins.
        Assert.Equal(2000, game.Instance("PlayerData").GetPropCount((dynamic)game.Enum("PropType", "Coin")));
    }

    [Fact]
    public void PaidPurchasesGrantMarkOwnedAndLeaveTheShop()
    {
        var game = new GameSession(new { GuideState = "0", HaveGun = "11|22" });
        game.Instance("PayBuild.PayBuildPayManage").SetPaidForTest();
        dynamic player = game.Instance("PlayerData");
        game.Do("send HomeBox ShopOnClick\nwait 1\nsend ShopBox ChangeTab 1\nsend ShopItem006 BuyOnClick\nwait 1\nsend PropNotEnoughBox BuyOnClick\nwait 1");
        // The paid pack adds 20000 to the 2000 start and sets the flag that hides the starter
        // pack.
        Assert.Equal(22000, player.GetPropCount((dynamic)game.Enum("PropType", "Coin")));
        Assert.True(player.GetNewPlayer());
        Assert.DoesNotContain("新手礼包", game.Do("show giftContainer"));

        game.Do("send ShopItem008 BuyOnClick\nwait 1\nsend PropNotEnoughBox BuyOnClick\nwait 1");
        Assert.Equal(new[] { 11, 22, 41 }, ((List<int>)player.GetPlayerHaveGun()).ToArray());
        Assert.Equal(320, player.GetPropCount((dynamic)game.Enum("PropType", "Jewel")));
        Assert.True(player.GetJiaoCha());
        string shop = game.Do("show giftContainer");
        Assert.DoesNotContain("搅茶礼包", shop);
        dynamic last = game.Type("UnityEngine.Engine").GetMethod("Find").Invoke(null, new object[] { "ShopItem009" });
        // With the bought pack gone, the later items shift and ShopItem009 sits at x 480.
        Assert.Equal(480f, (float)last.localPosition.x);
        Assert.DoesNotContain("btnJiaoCha", game.Do("show HomeBox"));
    }
}
