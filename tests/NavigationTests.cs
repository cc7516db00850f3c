/*
 * Drives UIManager's box stack through taps, Escape and direct calls, then checks what each step
 * leaves on the canvases and the UI camera. Full boxes push onto boxStack. Dialogs such as
 * PropNotEnoughBox become the current box without pushing. Escape closes the dialog or pops a box
 * behind a close tween, and on HomeBox it quits. Each box type sets a single-bit camera raycast
 * mask, the translucent mask's layer and order, and the property bar's layer.
 */
using Xunit;

public class NavigationTests
{
    [Fact]
    public void TapsPushBoxesDialogsDoNotBackReturnsAndQuitsOnHome()
    {
        var game = new GameSession(new { GuideState = "0" });
        dynamic ui = game.Instance("UIManager");
        game.Do("send HomeBox LevelOnClick\nwait 1\nsend LevelItem001 ItemOnClick\nwait 1");
        // HomeBox, LevelBox and LevelInfoBox make three entries.
        Assert.Equal(3, ui.boxStack.Count);
        // 1024 is 1 << 10, the layer of LevelInfoBox and of its mask.
        Assert.Contains("UICamera raycastMask=1024", game.Do("show UICamera"));
        Assert.Contains("blueSpriteTran [layer 10]", game.Do("show TranslucentUIMaskManager"));

        // The offer opens as a dialog over LevelInfoBox. The stack stays at three while the mask
        // becomes 8192, which is 1 << 13.
        game.Do("send HomeBox TimeLimitOnClick\nwait 1");
        Assert.Equal(3, ui.boxStack.Count);
        Assert.Equal("PropNotEnoughBox", ui.CurrentUIBoxType.ToString());
        Assert.Contains("raycastMask=8192", game.Do("show UICamera"));

        game.Do("key Escape\nwait 1");
        Assert.Equal("LevelInfoBox", ui.CurrentUIBoxType.ToString());
        Assert.DoesNotContain("PropNotEnoughBox", game.Do("show FifthCanvas"));
        Assert.Contains("raycastMask=1024", game.Do("show UICamera"));

        // After 0.1 s LevelInfoBox is still drawn mid-tween. Half a second later it is gone, and
        // the mask falls back to 512 (1 << 9) for LevelBox.
        game.Do("key Escape\nwait 0.1");
        Assert.Contains("LevelInfoBox001 [layer 10] scale=", game.Do("show SecondCanvas"));
        game.Do("wait 0.5");
        Assert.DoesNotContain("LevelInfoBox", game.Do("show SecondCanvas"));
        Assert.Equal(2, ui.boxStack.Count);
        Assert.Contains("raycastMask=512", game.Do("show UICamera"));

        game.Do("key Escape\nwait 1");
        // 32 is 1 << 5, HomeBox's layer; only the next Escape quits.
        Assert.Contains("raycastMask=32", game.Do("show UICamera"));
        Assert.False(game.HasQuit);
        game.Do("key Escape");
        Assert.True(game.HasQuit);
    }

    [Fact]
    public void ClearStackOpensANewRootAndGoHomeOrHidingItReturns()
    {
        var game = new GameSession(new { GuideState = "0" });
        dynamic ui = game.Instance("UIManager");
        game.Do("send HomeBox MissionOnClick\nwait 1");
        // Opening missions from home leaves a single entry, so MissionBox starts a new root and
        // HomeBox leaves UICanvas.
        Assert.Equal(1, ui.boxStack.Count);
        Assert.DoesNotContain("HomeBox", game.Do("show UICanvas"));
        // GoHome puts HomeBox back on top and removes MissionBox from its canvas.
        ui.GoHome();
        game.Do("wait 1");
        Assert.Equal("HomeBox", ui.boxStack.Peek().ToString());
        Assert.DoesNotContain("MissionBox", game.Do("show FirstCanvas"));
        Assert.Contains("HomeBox001", game.Do("show UICanvas"));

        game.Do("send HomeBox MissionOnClick\nwait 1");
        // Hiding the root box also returns to HomeBox. A following Escape then quits, so HomeBox
        // is treated as home again.
        ui.Hide((dynamic)game.Enum("UIBoxType", "MissionBox"));
        game.Do("wait 1");
        Assert.Equal("HomeBox", ui.CurrentUIBoxType.ToString());
        Assert.DoesNotContain("MissionBox", game.Do("show FirstCanvas"));
        Assert.Contains("HomeBox001", game.Do("show UICanvas"));
        game.Do("key Escape");
        Assert.True(game.HasQuit);
    }

    [Fact]
    public void BackClosesABoxWhoseFirstEffectDoesNotTween()
    {
        var game = new GameSession(new { GuideState = "0" });
        game.Do("send HomeBox MissionOnClick\nwait 1");
        dynamic box = game.Instance("MissionBox");
        // The box's own effect takes no time while a child effect takes 0.3 s. Escape still
        // removes the box within the 1 s wait.
        box.gameObject.GetComponent(game.Type("UIDotweenEffect")).useTime = 0f;
        dynamic child = System.Activator.CreateInstance(game.Type("UnityEngine.GameObject"), "fx");
        child.transform.SetParent(box.transform);
        child.AddComponent(game.Type("UIDotweenEffect")).useTime = 0.3f;
        game.Do("key Escape\nwait 1");
        Assert.DoesNotContain("MissionBox", game.Do("show FirstCanvas"));
    }

    [Fact]
    public void EventLayerMaskAndPropertyBarFollowTheBoxTables()
    {
        var game = new GameSession(new { GuideState = "0" });
        dynamic layers = game.Instance("EventLayerManager");
        dynamic mask = game.Instance("TranslucentUIMaskManager");
        dynamic property = game.Instance("PropertyBox");
        // Each row gives a box type, its raycast bit, the mask line, a sort order and the property
        // bar's layer. GuideBox and WaitForPanel take bit 19 for input but a black mask on layer
        // 13, with orders 100 and 120.
        var cases = new[]
        {
            ("PackageBox", 1 << 9, "blueSpriteTran [layer 9]", "order=20", "PropertyBox001 [layer 9]"),
            ("UpgradeBox", 1 << 11, "blueSpriteTran [layer 11]", "order=60", "PropertyBox001 [layer 11]"),
            ("ShopBox", 1 << 12, "blueSpriteTran [layer 12]", "order=80", "PropertyBox001 [layer 12]"),
            ("SwitchGunBox", 1 << 13, "blackSprite [layer 13] order=100", "order=100", "PropertyBox001 [layer 13]"),
            ("GuideBox", 1 << 19, "blackSprite [layer 13] order=100", "order=100", "PropertyBox001 [layer 19]"),
            ("WaitForPanel", 1 << 19, "blackSprite [layer 13] order=120", "order=120", "PropertyBox001 [layer 19]"),
        };
        foreach (var (box, bits, maskLine, order, propertyLine) in cases)
        {
            object type = game.Enum("UIBoxType", box);
            layers.SetEventLayer((dynamic)type);
            mask.Show((dynamic)type, 0.4f);
            property.ChangeLayer((dynamic)type);
            property.gameObject.SetActive(true);
            string screen = game.Do("wait 0.5\nshow");
            Assert.Contains("raycastMask=" + bits, screen);
            Assert.Contains(maskLine, screen);
            Assert.Contains(order, screen);
            Assert.Contains(propertyLine, screen);
        }
        // HomeBox goes back to bit 1 << 5 and shows neither mask sprite.
        layers.SetEventLayer((dynamic)game.Enum("UIBoxType", "HomeBox"));
        mask.Show((dynamic)game.Enum("UIBoxType", "HomeBox"), 0.4f);
        string home = game.Do("wait 0.5\nshow TranslucentUIMaskManager");
        Assert.Contains("raycastMask=32", game.Do("show UICamera"));
        Assert.DoesNotContain("blueSpriteTran", home);
        Assert.DoesNotContain("blackSprite", home);
    }
}
