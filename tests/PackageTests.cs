/*
 * Drives the package box's gun, prop, material and charm tabs. The gun tab selects a gun and
 * equips it into two slots. With both slots full, it asks through SwitchGunBox which slot to
 * replace, and it refreshes when PlayerData gains a gun. The other tabs show counts from the save
 * and equip through a dialog. In sell mode the charm tab marks charms for sale but keeps the
 * equipped one out.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Xunit;

public class PackageTests
{
    /// <summary>
    /// Copies the equipped ids into an array so Assert.Equal compares them by value.
    /// </summary>
    static int[] Equipped(GameSession game) { return ((List<int>)game.Instance("PlayerData").GetWeaponEquip()).ToArray(); }

    [Fact]
    public void GunsSelectEquipAndSwitchAndABoughtGunJoinsTheGrid()
    {
        var game = new GameSession(new { GuideState = "0", HaveGun = "11|12|21" });
        string grid = game.Do("send HomeBox EquipOnClick\nwait 1\nsend GunItem002 GunOnClick\nshow gunBox");
        // GunItem002 is gun 12, the second owned id, drawn on PackageBox's layer 9.
        Assert.Contains("GunItem002 [layer 9]\n      iconSprite [layer 9] order=20 sprite=icon_deserteagle\n      nameText [layer 9] \"沙漠之鹰\"\n      selectedSprite", grid);
        Assert.Contains("damageValueText \"20.00/32.21\"", grid);
        Assert.Contains("BtnEquip", grid);

        Assert.Contains("BtnHaveEquip", game.Do("send gunBox EquipOnClick\nshow gunBox"));
        // Gun 11 is already equipped, so equipping 12 fills the second slot.
        Assert.Equal(new[] { 11, 12 }, Equipped(game));

        // Gun 21 with both slots full opens SwitchGunBox, whose slot 1 shows the current second
        // gun.
        string switchBox = game.Do("send GunItem003 GunOnClick\nsend gunBox EquipOnClick\nwait 1\nshow SwitchGunBox");
        Assert.Contains("nameText1 \"沙漠之鹰\"", switchBox);
        game.Do("send SwitchGunBox Gun1OnClick\nwait 1");
        // Gun1 is the second slot, so 12 is replaced by 21 and the package box becomes current
        // again.
        Assert.Equal(new[] { 11, 21 }, Equipped(game));
        Assert.Equal("PackageBox", game.Instance("UIManager").CurrentUIBoxType.ToString());

        game.Instance("PlayerData").AddGun(31);
        // The new gun's grid position is not fixed, so its item is found by the ak47 icon.
        var ak47 = Regex.Match(game.Do("show gunBox"), @"(GunItem\d+) \[layer 9\]\n.*icon_ak47");
        Assert.True(ak47.Success);
        Assert.Contains("CollectInfoEvent: Ui_Upgrade", game.Do("send " + ak47.Groups[1].Value + " GunOnClick\nsend gunBox UpgradeOnClick\nwait 1"));
        Assert.Equal(31, game.Instance("UpgradeBox").CurGunId);
        // Two Escapes leave the upgrade screen for gunBox before the weapon shop opens.
        Assert.Contains("CollectInfoEvent: Ui_Gun", game.Do("key Escape\nwait 1\nkey Escape\nwait 1\nsend gunBox WeaponOnClick\nwait 1"));
        Assert.Equal("WeaponBox", game.Instance("UIManager").CurrentUIBoxType.ToString());
    }

    [Fact]
    public void PropsMaterialsAndCharmsShowTheSaveAndEquip()
    {
        var game = new GameSession(new { GuideState = "0", Prop2 = "4", Prop6 = "2" });
        string props = game.Do("send HomeBox EquipOnClick\nwait 1\nsend PackageBox ChangeTab 1\nshow propContainer");
        // The save's Prop2 count of 4 shows on the first prop item as x4.
        Assert.Contains("bgSprite sprite=prop_normal_bg\n    nameText \"医疗包\"\n    countText \"x4\"", props);
        Assert.Contains("equipSprite", game.Do("send PropItem001 ItemOnClick\nwait 1\nsend EquipmentPropDialog EquipOnClick\nwait 1\nshow propContainer"));

        string material = game.Do("send PackageBox ChangeTab 2\nsend MaterialItem001 ItemOnClick\nwait 1\nshow MaterialDetailDialog");
        Assert.Contains("nameText \"精密零件\"\n  countText \"x2\"", material);

        // Each A key adds a charm, which the log line checked below reports.
        string charms = game.Do("key Escape\nwait 1\nkey A\nkey A\nsend PackageBox ChangeTab 3\nsend AmuletItem002 ItemOnClick\nwait 1\nsend EquipmentAmuletDialog EquipOnClick\nwait 1\nshow amuletContainer");
        Assert.Contains("AmuletManager: new charm 2 Rare Plus", charms);
        Assert.Contains("sprite=prop_rare_bg\n    nameText \"护身符\"\n    equipSprite", charms);
        Assert.Equal("2", game.Instance("PlayerData").GetAmuletEquip());
    }

    [Fact]
    public void SellModeSelectsCharmsButNeverTheEquippedOne()
    {
        // Charm 2 is equipped in the save, and the two generated charms give the tab two items.
        var game = new GameSession(new { GuideState = "0", AmuletEquip = "2" });
        dynamic amulets = game.Instance("AmuletManager");
        amulets.GeneraterAmulet(221);
        amulets.GeneraterAmulet(334);
        game.Do("send HomeBox EquipOnClick\nwait 1\nsend PackageBox ChangeTab 3\nsend PackageBox SellOnClick");
        Assert.Contains("checkboxSprite", game.Do("show AmuletItem001"));
        // AmuletItem002 is the equipped charm, so sell mode gives it no checkbox.
        Assert.DoesNotContain("checkboxSprite", game.Do("show AmuletItem002"));
        // The tap on the equipped charm is ignored, so only one charm counts.
        Assert.Contains("sellCountText \"已选择1\"", game.Do("send AmuletItem001 ItemOnClick\nsend AmuletItem002 ItemOnClick\nshow sellCountText"));
        Assert.Contains("selectedSprite", game.Do("show AmuletItem001"));
        Assert.DoesNotContain("selectedSprite", game.Do("show AmuletItem002"));
        Assert.Contains("sellCountText \"已选择0\"", game.Do("send AmuletItem001 ItemOnClick\nshow sellCountText"));
        // Leaving sell mode empties the count text, and a later tap opens the charm dialog instead
        // of selecting.
        Assert.Contains("sellCountText \"\"", game.Do("send PackageBox SellOnClick\nshow sellCountText"));
        Assert.Contains("EquipmentAmuletDialog001", game.Do("send AmuletItem001 ItemOnClick\nwait 1\nshow FifthCanvas"));
    }
}
