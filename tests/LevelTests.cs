using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Every level's frame and pass flow, the piano levels and the chord level.</summary>
public class LevelTests
{
    // Level 1 keys run 21..35 from the top (slider 1) down, in 14 steps: 31 and 25 are the answer.
    const double K31 = 0.2857, K25 = 0.7143;

    static Game Level1() { return new Game().Wait(2).Do("click UI Root/btn/btnGrid/start").Wait(8); }
    static void Answer(Game game, int level, params double[] keys)
    {
        for (int i = 0; i < keys.Length; i++) game.Do($"slide UI Root/Mgr/{level}/object/grid/{i} {keys[i]}");
        game.Do("click UI Root/btn/UFO").Wait(0.5f);
    }
    /// <summary>The score box's digits and its line, e.g. "75 <100...".</summary>
    static string Score(Game game, int level)
    {
        return game.Digits(level) + " " + game.Get<UILabel>($"UI Root/Mgr/{level}/object/Score(Clone)/label").text;
    }
    static int Stars(Game game, int level)
    {
        var popup = game.Find($"UI Root/Mgr/{level}/NextPoint(Clone)");
        return popup == null ? -1 : popup.transform.Find("grid").childCount;
    }

    [Fact]
    public void Level_1_passes_with_the_tune_heard_and_shows_the_popup_with_3_stars()
    {
        var game = Level1().Do("click UI Root/Mgr/1/pic/sound");
        Assert.Contains("play UI Root/Mgr/1/pic/sound myClip 2.79s", game.Lines);
        Assert.Equal("上下拖动，调节音符", game.Get<UILabel>("UI Root/Mgr/1/point/content").text);
        game.Wait(3.1f);
        Assert.Equal("点我，听听调好的音乐", game.Get<UILabel>("UI Root/Mgr/1/point/content").text);
        game.Wait(4);
        Answer(game, 1, K31, K25, K31, K25);
        Assert.Equal("100 >=100！", Score(game, 1));
        game.Wait(2);
        Assert.Equal(3, Stars(game, 1));
    }

    [Fact]
    public void Going_on_saves_the_stars_and_flies_to_the_next_level_built_a_screen_right()
    {
        var game = Level1().Do("key S").Wait(1).Do("click UI Root/Mgr/1/NextPoint(Clone)/cancel").Wait(1.5f);
        var config = File.ReadAllText(Path.Combine(Game.DataPath, "config.txt"));
        Assert.Contains("1=3", config);
        Assert.Contains("2=0", config);
        Assert.Equal(1280, game.Find("UI Root/Mgr/2").transform.localPosition.x);
        game.Wait(6);
        Assert.Null(game.Find("UI Root/Mgr/1"));
        Assert.Equal(0, game.Find("UI Root/Mgr/2").transform.localPosition.x);
        Assert.Equal(new Vector3(-450, 160, 0), game.Find("UI Root/btn/UFO").transform.localPosition);
    }

    // 移动距离 0 with Order (3): the UFO flies to the marker first; 0 without (15): the next level at once;
    // 0.5 (8): the next level half a screen right, then panned to. The jump is typed after the start, which
    // reads the progress file the pass updates.
    [Theory]
    [InlineData(3, -1, 80, 200)]
    [InlineData(15, 0, 150, 165)]
    [InlineData(8, 640, 0, 170)]
    public void Each_way_of_moving_on_builds_the_next_level(int level, float soonX, float ufoX, float ufoY)
    {
        var game = Level1().Do("type UI Root/btn/GuanKaPass/lab " + level, "click UI Root/btn/GuanKaPass/btn").Wait(10);
        game.Do("key S").Wait(1).Do($"click UI Root/Mgr/{level}/NextPoint(Clone)/cancel").Wait(1.5f);
        var next = game.Find($"UI Root/Mgr/{level + 1}");
        Assert.Equal(soonX, next == null ? -1 : next.transform.localPosition.x);
        game.Wait(10);
        Assert.Null(game.Find($"UI Root/Mgr/{level}"));
        Assert.Equal(0, game.Find($"UI Root/Mgr/{level + 1}").transform.localPosition.x);
        Assert.Equal(new Vector3(ufoX, ufoY, 0), game.Find("UI Root/btn/UFO").transform.localPosition);
    }

    [Fact]
    public void Again_rebuilds_the_keys_and_restarts_the_timer()
    {
        var game = Level1().Do("click UI Root/Mgr/1/pic/sound").Wait(65);
        game.Do($"slide UI Root/Mgr/1/object/grid/0 {K31}", "key S").Wait(1);
        Assert.Equal(2, Stars(game, 1));
        game.Do("click UI Root/Mgr/1/NextPoint(Clone)/confirm").Wait(2);
        Assert.Equal(1f, game.Get<UISlider>("UI Root/Mgr/1/object/grid/0").value);
        game.Wait(1).Do("key S");
        Assert.Equal(3, Stars(game, 1));
        // A level with no keys (singing) starts again too.
        var mic = new Game().Jump(4).Do("click UI Root/Mgr/4/pic/sound", "wait 3", "key S", "wait 1", "click UI Root/Mgr/4/NextPoint(Clone)/confirm", "wait 2");
        Assert.DoesNotContain(mic.Lines, l => l.Contains("Exception"));
    }

    [Fact]
    public void Stars_fall_with_the_time_taken()
    {
        var game = Level1().Do("click UI Root/Mgr/1/pic/sound").Wait(125).Do("key S");
        Assert.Equal(1, Stars(game, 1));
    }

    // 26 is one step from 25 (half a note's share), 27 two steps (nothing).
    [Theory]
    [InlineData(0.6429, 0, "87 <100...", false)]
    [InlineData(0.5714, 0, "75 <100...", false)]
    [InlineData(0.6429, 125, "87 >=80！", true)]
    public void Piano_scores_by_pitch_distance_and_lowers_the_pass_mark_with_time(double last, float seconds, string score, bool passes)
    {
        var game = Level1().Do("click UI Root/Mgr/1/pic/sound").Wait(7 + seconds);
        Answer(game, 1, K31, K25, K31, last);
        Assert.Equal(score, Score(game, 1));
        game.Wait(2);
        Assert.Equal(passes ? 1 : -1, Stars(game, 1));
    }

    [Fact]
    public void Level_3_plays_piano_samples_with_note_effects()
    {
        var game = new Game().Jump(3).Do("click UI Root/Mgr/3/pic/sound").Wait(1.2f);
        Assert.Contains("play UI Root/Mgr/3/pic/sound 16(Clone) 1.00s", game.Lines);
        Assert.Contains("play UI Root/Mgr/3/pic/sound 20(Clone) 1.00s", game.Lines);
        Assert.NotNull(game.Find("UI Root/Mgr/3/pic/sound/yinfu(Clone)"));
    }

    // Level 10 keys run 14..25 in 11 steps; the chord is 16, 20, 23.
    [Fact]
    public void Chord_level_sounds_every_key_and_passes_on_the_chord_in_any_order()
    {
        var game = new Game().Jump(10).Do("click UI Root/Mgr/10/pic/sound");
        foreach (var key in new[] { "0 16", "1 20", "2 23" })
            Assert.Contains($"play UI Root/Mgr/10/object/grid/{key}(Clone) 1.00s", game.Lines);
        Answer(game.Wait(3), 10, 0.1818, 0.8182, 0.4545);
        Assert.Equal("100 >=100！", Score(game, 10));
        Assert.Equal(3, Stars(game.Wait(2), 10));
    }

    // Sorted notes compared one by one: a share falls by a sixth a step, to nothing from 6 steps.
    [Fact]
    public void Chord_scores_by_distance_and_passes_only_when_exact()
    {
        var game = new Game().Jump(10).Do("click UI Root/Mgr/10/pic/sound").Wait(3);
        Answer(game, 10, 0.1818, 0.8182, 0.5);
        Assert.Equal("94 <100...", Score(game, 10));
        Assert.Equal(-1, Stars(game.Wait(2), 10));
    }
}
