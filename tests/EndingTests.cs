/*
 * Passes all 21 levels in turn with the S key and the popup's cancel button, then checks the
 * ending: its 40-second track, a first tap that is ignored, a later tap that returns to the title,
 * and 3 stars saved for every level.
 */
using System.Linq;
using Xunit;

public class EndingTests
{
    [Fact]
    public void Passing_level_21_shows_the_ending_and_a_tap_goes_back_to_the_title_with_the_stars_kept()
    {
        var game = new Game().Wait(2).Do("click UI Root/btn/btnGrid/start").Wait(7);
        for (int i = 1; i <= 21; i++)
            game.Do("key S").Wait(1).Do("click UI Root/Mgr/" + i + "/NextPoint(Clone)/cancel").Wait(7);
        Assert.Contains("play UI Root/Mgr/21/pic/sound bg_end(Clone) 40.00s", game.Lines);

        game.Wait(20).Do("click UI Root/Mgr/About(Clone)");
        Assert.Contains("UI Root/Mgr/About(Clone) takes no tap", game.Lines);
        Assert.NotNull(game.Find("UI Root/Mgr/25"));
        Assert.NotNull(game.Find("UI Root/Mgr/27"));
        Assert.Null(game.Find("UI Root/Mgr/23"));

        game.Wait(3).Do("click UI Root/Mgr/About(Clone)").Wait(2.5f);
        // Login is loaded once when the game starts, so a count of two means the later tap went
        // back to the title.
        Assert.Equal(2, game.Lines.Count(l => l == "scene Login"));
        Assert.Equal(0, game.Find("UI Root/Mgr").transform.childCount);

        game.Wait(2).Do("click UI Root/btn/btnGrid/start");
        Assert.All(Enumerable.Range(1, 21), i => Assert.Equal(3, Configure._dict[i]));
        Assert.True(game.Get<UITexture>("UI Root/btn/scorllView/Scroll View/grid/20/grid/Stars_3").enabled);
    }
}
