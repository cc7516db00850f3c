/*
 * Drives the weapon shop reached from the package box. Guns are tabbed by type, and buying with
 * enough coins adds the gun, which can then be equipped. A coin or jewel shortfall opens the
 * matching offer. With PlatformSetting.PayVersionType set to ShenHe, it opens the shop on the gift
 * or coin tab instead. The first test also checks that reloading UIScene leaves the handler counts
 * on PlayerData and GameData unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Xunit;

public class WeaponTests
{
    static GameSession OpenWeaponBox(object save)
    {
        var game = new GameSession(save);
        game.Do("send HomeBox EquipOnClick\nwait 1\nsend gunBox WeaponOnClick\nwait 1");
        return game;
    }

    [Fact]
    public void TabsPerTypeInUseAndBuyingWithEnoughCoinsAddsTheGun()
    {
        var game = new GameSession(new { GuideState = "0" });
        // the boxes of a reloaded scene replace the old ones' handlers on the save's and data's events, not add to them
        int[] Handlers() { return new[] { "PlayerData", "GameData" }.SelectMany(type => game.Type(type).GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Where(f => typeof(Delegate).IsAssignableFrom(f.FieldType)).Select(f => ((Delegate)f.GetValue(game.Instance(type)))?.GetInvocationList().Length ?? 0)).ToArray(); }
        // Handlers reads every delegate field on both objects and counts its invocation list, with
        // 0 for a null field.
        int[] before = Handlers();
        game.Do("scene UIScene\nwait 1\nsend HomeBox EquipOnClick\nwait 1\nsend gunBox WeaponOnClick\nwait 1");
        Assert.Equal(before, Handlers());
        string shop = game.Do("show WeaponBox");
        foreach (var type in new[] { "手枪", "冲锋枪", "步枪", "狙击枪" }) Assert.Contains("titleText [layer 11] \"" + type + "\"", shop);
        Assert.DoesNotContain("P90", game.Do("send WeaponBox ChangeTab 2\nshow WeaponItem002"));

        string gun = game.Do("send WeaponBox ChangeTab 1\nsend GunItem003 GunOnClick\nshow WeaponBox");
        Assert.Contains("nameText \"沙漠之鹰\"", gun);
        // The Desert Eagle costs 1500, so buying it from 2000 leaves 500.
        Assert.Contains("countText \"1500\"", gun);
        Assert.Contains("UI_DesertEagle001", gun);
        Assert.Contains("BtnBuy", gun);
        Assert.Contains("BtnEquip", game.Do("send WeaponBox BuyOnClick\nshow WeaponBox"));
        Assert.Contains("coinText [layer 11] \"500\"", game.Do("show PropertyBox"));
        Assert.Equal(500, game.Instance("PlayerData").GetPropCount((dynamic)game.Enum("PropType", "Coin")));
        // Gun 12 is appended after the starting gun 11.
        Assert.Equal(new[] { 11, 12 }, ((List<int>)game.Instance("PlayerData").GetPlayerHaveGun()).ToArray());

        Assert.Contains("BtnHaveEquip", game.Do("send WeaponBox EquiOnClick\nshow WeaponBox"));
        Assert.Equal(new[] { 11, 12 }, ((List<int>)game.Instance("PlayerData").GetWeaponEquip()).ToArray());
        game.Do("send WeaponBox UpgradeOnClick\nwait 1");
        Assert.Equal(3, game.Instance("UIManager").boxStack.Count);
    }

    [Fact]
    public void ShortOfCurrencyOpensTheOfferOrInTheReviewBuildTheShopTab()
    {
        var game = OpenWeaponBox(new { GuideState = "0" });
        Assert.Contains("titleText \"金币礼包\"", game.Do("send WeaponBox ChangeTab 3\nsend WeaponBox BuyOnClick\nwait 1\nshow PropNotEnoughBox"));
        Assert.Contains("titleText \"钻石礼包\"", game.Do("key Escape\nwait 1\nsend WeaponBox ChangeTab 4\nsend WeaponBox BuyOnClick\nwait 1\nshow PropNotEnoughBox"));

        game.Do("key Escape\nwait 1");
        // ShenHe turns a shortfall into opening the shop.
        game.Instance("PlatformSetting").PayVersionType = (dynamic)game.Enum("PayVersionItemType", "ShenHe");
        game.Do("send WeaponBox BuyOnClick\nwait 1");
        Assert.Equal("ShopBox", game.Instance("UIManager").CurrentUIBoxType.ToString());
        Assert.Contains("giftContainer", game.Do("show ShopBox"));
        // The tab 4 jewel shortfall opened the gift tab, while a tab 3 coin shortfall opens the
        // coin tab.
        game.Do("key Escape\nwait 1\nsend WeaponBox ChangeTab 3\nsend WeaponBox BuyOnClick\nwait 1");
        Assert.Contains("coinContainer", game.Do("show ShopBox"));
    }
}
