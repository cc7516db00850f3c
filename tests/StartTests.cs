/*
 * Starts from a save that skips the tutorial and checks the home screen, coin bar and music. It
 * then quits and restarts from the saved keys to see that the one charm made with the A key is
 * reloaded.
 */
using Xunit;

public class StartTests
{
    [Fact]
    public void StartShowsHomeWithPropertyBarAndMusic_QuitSavesAndRestartReadsIt()
    {
        var game = new GameSession(new { GuideState = "0" });
        string screen = game.Do("show");
        Assert.Contains("HomeBox001", screen);
        Assert.Contains("coinText [layer 5] \"2000\"", screen);
        Assert.Contains("plays UIBackground (loop)", screen);
        Assert.DoesNotContain("GuideBox", screen);
        game.Do("key A\nquit");
        Assert.Contains("AmuletData", game.Saved().Keys);

        var again = new GameSession(game.Saved());
        Assert.Single(again.Instance("AmuletManager").AmuletArr);
    }
}
