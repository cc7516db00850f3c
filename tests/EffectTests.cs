/*
 * Drives a GameSession with console commands and checks two effects in its show output and live
 * objects. While shown, the wait panel holds the UI camera's raycast mask and its own layer, and
 * hands both back on hiding. The start button's scale breathes between samples until
 * PlatformSetting turns the effect off.
 */
using System.Globalization;
using System.Text.RegularExpressions;
using Xunit;

public class EffectTests
{
    [Fact]
    public void WaitPanelSpinsAboveTheCurrentBoxAndGivesItBack()
    {
        var game = new GameSession(new { GuideState = "0" });
        game.Do("send HomeBox LevelOnClick\nwait 1");
        dynamic panel = game.Instance("WaitForPanel");
        panel.ShowPanel();
        string waiting = game.Do("wait 0.25\nshow");
        // 524288 is 1 << 19, the bit of the panel's layer 19; after hiding, 512 is 1 << 9,
        // matching blueSpriteTran's layer 9.
        Assert.Contains("raycastMask=524288", waiting);
        Assert.Contains("WaitForPanel001 [layer 19]\n", waiting);
        Assert.Contains("blackSprite [layer 13] order=120", waiting);
        Assert.Contains("arrowTran rot=(0, 0, 90", waiting);
        panel.HidePanel();
        string back = game.Do("wait 0.5\nshow");
        Assert.Contains("raycastMask=512", back);
        Assert.Contains("blueSpriteTran [layer 9]", back);
        Assert.DoesNotContain("WaitForPanel", back);
        float stopped = panel.arrowTran.localEulerAngles.z;
        game.Do("wait 0.5");
        Assert.Equal(stopped, (float)panel.arrowTran.localEulerAngles.z);
    }

    [Fact]
    public void StartButtonBreathesWhileShownAndOnlyWhenTheSettingAllows()
    {
        var game = new GameSession(new { GuideState = "0" });
        // Waits 0.3 seconds, then parses the x scale printed after btnStartTran; two samples that
        // differ show the scale is changing.
        float Scale() { return float.Parse(Regex.Match(game.Do("wait 0.3\nshow HomeBox"), @"btnStartTran scale=\(([0-9.]+),").Groups[1].Value, CultureInfo.InvariantCulture); }
        float first = Scale(), second = Scale();
        Assert.InRange(first, 1.001f, 1.1f);
        Assert.InRange(second, 1.001f, 1.1f);
        Assert.NotEqual(first, second);
        game.Do("send HomeBox MissionOnClick\nwait 1");

        game.Instance("PlatformSetting").PlayBreathingEffect = false;
        string still = game.Do("key Escape\nwait 1.5\nshow HomeBox");
        Assert.Contains("btnStartTran sprite=btn_start", still);
    }
}
