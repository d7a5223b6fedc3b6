using Xunit;

public class LoginTests
{
    [Fact]
    public void Start_plays_the_title_music_looping()
    {
        var game = new Game();
        Assert.Contains("play UI Root/Mgr bg_start(Clone) 1.00s loop", game.Lines);
    }
}
