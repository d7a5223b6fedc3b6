/*
 * Tests the title screen through the Game harness: the opening music, the fading-in buttons,
 * starting with and without progress, the level icons and stars, the about box, the quit box, the
 * network notice and the level-jump field. It also tests Configure's reading and rewriting of the
 * progress file config.txt. Fresh hands an optional progress text to Game, and Played builds one
 * in the file's own format.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The title screen and the progress file's rules.</summary>
public class TitleTests
{
    /// <summary>
    /// The trailing slash lets icon numbers be appended; TrimEnd gives the grid itself, and
    /// Replace("grid/", "bg") gives the scroll view's bg.
    /// </summary>
    const string Grid = "UI Root/btn/scorllView/Scroll View/grid/";
    static string Config => Path.Combine(Game.DataPath, "config.txt");
    /// <summary>
    /// Range(3, 19) covers keys 3 to 21, so Played(3, 0) yields 21 entries, starting
    /// "\r\n1=3\r\n2=0\r\n3=-1", the count ReadAll keeps.
    /// </summary>
    static string Played(int stars1, int stars2) =>
        "\r\n1=" + stars1 + "\r\n2=" + stars2 + string.Concat(Enumerable.Range(3, 19).Select(i => "\r\n" + i + "=-1"));

    /// <summary>The game as a fresh start of the program finds it: no progress read yet.</summary>
    static Game Fresh(string config = null) { return new Game(config: config); }

    [Fact]
    public void Opening_plays_the_music_then_shows_the_buttons()
    {
        var game = Fresh();
        // The music loops from the start while the buttons stay inactive; three seconds later
        // their alpha is 1 to two decimal places.
        Assert.Contains("play UI Root/Mgr bg_start(Clone) 1.00s loop", game.Lines);
        Assert.False(game.Find("UI Root/btn/btnGrid").activeSelf);
        game.Wait(3);
        Assert.Equal(1, game.Get<UISprite>("UI Root/btn/btnGrid").alpha, 2);
    }

    [Fact]
    public void Start_on_a_fresh_data_path_goes_into_level_1()
    {
        // With no progress, start goes to level 1, but it is not built at 2.5 s; one more second
        // later it exists as GuanKa_paino.
        var game = Fresh().Wait(2).Do("click UI Root/btn/btnGrid/start").Wait(2.5f);
        Assert.Null(game.Find("UI Root/Mgr/1"));
        game.Wait(1);
        Assert.NotNull(game.Get<GuanKa_paino>("UI Root/Mgr/1"));
    }

    [Fact]
    public void Start_with_progress_shows_the_icons_and_an_open_one_starts_its_level()
    {
        var game = Fresh(Played(3, 0)).Wait(2).Do("click UI Root/btn/btnGrid/start");
        // The grid holds 20 icons although the progress has 21 keys.
        Assert.Equal(20, game.Find(Grid.TrimEnd('/')).transform.childCount);
        Assert.All(new[] { 1, 2, 3 }, j => Assert.True(game.Get<UITexture>(Grid + "1/grid/Stars_" + j).enabled));
        Assert.False(game.Get<UITexture>(Grid + "2/grid/Stars_1").enabled);
        // Icon 3 holds -1, so it shows noPass and the colour (0, 255, 255), and clicking it builds
        // nothing under Mgr; icon 2, holding 0 stars, opens a GuanKa_rate level.
        Assert.True(game.Find(Grid + "3/noPass").activeSelf);
        Assert.Equal(new Color(0, 255, 255), game.Get<UISprite>(Grid + "3").color);
        game.Do("click " + Grid + "3").Wait(4);
        Assert.Equal(0, game.Find("UI Root/Mgr").transform.childCount);
        game.Do("click " + Grid + "2").Wait(4);
        Assert.NotNull(game.Get<GuanKa_rate>("UI Root/Mgr/2"));
    }

    [Fact]
    public void Tapping_the_background_goes_back_to_the_buttons()
    {
        // Tapping the background removes the whole scroll view and re-enables the start button's
        // collider.
        var game = Fresh(Played(3, 0)).Wait(2).Do("click UI Root/btn/btnGrid/start", "click " + Grid.Replace("grid/", "bg"));
        Assert.Null(game.Find("UI Root/btn/scorllView"));
        Assert.True(game.Find("UI Root/btn/btnGrid").activeSelf);
        Assert.True(game.Get<BoxCollider2D>("UI Root/btn/btnGrid/start").enabled);
    }

    [Fact]
    public void About_opens_the_box_and_the_sky_closes_it()
    {
        var game = Fresh().Wait(2).Do("click UI Root/btn/btnGrid/about");
        Assert.NotNull(game.Find("UI Root/Mgr/about"));
        Assert.False(game.Find("UI Root/btn/btnGrid/start").activeSelf);
        game.Do("click UI Root/btn/sky");
        Assert.Null(game.Find("UI Root/Mgr/about"));
        Assert.True(game.Find("UI Root/btn/btnGrid/start").activeSelf);
    }

    [Fact]
    public void Escape_toggles_the_quit_box_whose_cancel_closes_and_confirm_quits()
    {
        // Each Escape toggles the QuitBox; cancel closes it, and confirm makes "quit" the last
        // logged line.
        var game = Fresh().Do("key Escape");
        Assert.NotNull(game.Get<Box>("UI Root/Camera/QuitBox"));
        game.Do("key Escape");
        Assert.Null(game.Find("UI Root/Camera/QuitBox"));
        game.Do("key Escape", "click UI Root/Camera/QuitBox/cancel");
        Assert.Null(game.Find("UI Root/Camera/QuitBox"));
        game.Do("key Escape", "click UI Root/Camera/QuitBox/confirm");
        Assert.Equal("quit", game.Lines.Last());
    }

    [Fact]
    public void Network_notice_shows_the_state_and_closes_only_with_a_network()
    {
        var game = Fresh();
        // The expected text depends on the real machine: offline, the notice text is checked after
        // a one-second wait; online, it is checked at once. The close button removes the notice
        // only when online.
        bool online = Application.internetReachability != NetworkReachability.NotReachable;
        var lab = game.Get<UILabel>("UI Root/btn/Connect/lab");
        if (!online)
        {
            game.Wait(1);
            Assert.Equal("当前没有网络连接.", lab.text);
        }
        else Assert.Equal("网络已连接", lab.text);
        game.Do("click UI Root/btn/Connect/btn");
        Assert.Equal(online, game.Find("UI Root/btn/Connect") == null);
    }

    [Fact]
    public void Level_jump_builds_a_typed_level_1_to_20_one_screen_right()
    {
        // Both 25, which is above 20, and "x", which is not a number, are refused, so Mgr stays
        // empty; 5 builds level 5 at x 1280.
        var game = Fresh().Wait(2).Do("type UI Root/btn/GuanKaPass/lab 25", "click UI Root/btn/GuanKaPass/btn",
            "type UI Root/btn/GuanKaPass/lab x", "click UI Root/btn/GuanKaPass/btn");
        Assert.Equal(0, game.Find("UI Root/Mgr").transform.childCount);
        game.Do("type UI Root/btn/GuanKaPass/lab 5", "click UI Root/btn/GuanKaPass/btn");
        Assert.Equal(new Vector3(1280, 0, 0), game.Find("UI Root/Mgr/5").transform.localPosition);
    }

    [Fact]
    public void Key_A_skips_the_opening_of_the_level()
    {
        // Key A, pressed a second after start, leaves level 1 built and the UFO already at the
        // mission's 停留点.
        var game = Fresh().Wait(2).Do("click UI Root/btn/btnGrid/start").Wait(1).Do("key A");
        Assert.NotNull(game.Find("UI Root/Mgr/1"));
        Assert.Equal(MainMgr.mission.停留点, game.Find("UI Root/btn/UFO").transform.localPosition);
    }

    [Theory]
    [InlineData(null, -1)]
    [InlineData("\r\n1=3\r\n2=0", 0)]
    public void ReadAll_fills_a_missing_or_short_file_with_locked_levels(string file, int second)
    {
        // Null writes no file, and the second case writes only keys 1 and 2.
        Fresh(file);
        // ReadAll returns an empty string in both cases, fills the absent keys up to 21 with -1
        // and rewrites the file in Played's form; the file's trailing whitespace is trimmed before
        // comparing.
        Assert.Equal("", Configure.ReadAll());
        Assert.Equal(21, Configure._dict.Count);
        Assert.Equal(second, Configure._dict[2]);
        Assert.Equal(-1, Configure._dict[21]);
        Assert.Equal(file == null ? Played(-1, -1) : Played(3, 0), File.ReadAllText(Config).TrimEnd());
    }
}
