using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class RhythmOrderSelectTests
{
    const string UFO = "UI Root/btn/UFO";
    const string Grid6 = "UI Root/Mgr/6/object/Scroll View/Grid/";
    const string Grid12 = "UI Root/Mgr/12/object/grid/";

    /// <summary>Jumps to the level and, when asked, taps its sound button (the track starts in that frame).</summary>
    static Game Level(int n, bool listen = true)
    {
        var game = new Game().Jump(n);
        return listen ? game.Do("click UI Root/Mgr/" + n + "/pic/sound") : game;
    }

    static float[] Beats(Game game, int n)
    {
        var f = typeof(GuanKa_rhythm).GetField("f_标准音", BindingFlags.Instance | BindingFlags.NonPublic);
        return (float[])f.GetValue(game.Get<GuanKa_rhythm>("UI Root/Mgr/" + n));
    }

    /// <summary>Taps the UFO in the frame nearest each beat; the track has run one frame when this starts.</summary>
    static void TapBeats(Game game, float[] beats)
    {
        int frame = 1;
        foreach (var b in beats)
        {
            int at = Mathf.RoundToInt(b * 30);
            if (at > frame) game.Wait((at - frame) / 30f);
            game.Do("click " + UFO);
            frame = at + 1;
        }
    }

    [Fact]
    public void Level_5_taps_on_the_beats_fill_the_bar_and_pass()
    {
        var game = Level(5);
        TapBeats(game, Beats(game, 5));
        Assert.Equal(1f, game.Get<UISlider>("UI Root/Mgr/5/object/Slider").value);
        Assert.Equal(Color.green, game.Get<UISprite>("UI Root/Mgr/5/object/Slider").color);
        Assert.Equal(">=70！", game.Get<UILabel>("UI Root/Mgr/5/object/Score(Clone)/label").text);
        Assert.Equal("100", game.Digits(5));
        game.Wait(2.5f);
        Assert.NotNull(game.Find("UI Root/Mgr/5/NextPoint(Clone)"));
    }

    [Fact]
    public void Level_5_without_taps_leaves_the_bar_at_0_and_brings_no_popup()
    {
        var game = Level(5).Wait(44);
        Assert.Equal(0f, game.Get<UISlider>("UI Root/Mgr/5/object/Slider").value);
        Assert.Null(game.Find("UI Root/Mgr/5/NextPoint(Clone)"));
    }

    [Fact]
    public void Level_9_moves_the_UFO_on_each_tap()
    {
        var game = Level(9);
        var before = game.Find(UFO).transform.localPosition;
        TapBeats(game, Beats(game, 9).Take(1).ToArray());
        Assert.NotEqual(before, game.Find(UFO).transform.localPosition);
    }

    [Theory]
    [InlineData(5, 27, 1.56f, 38.92f)]   // start=1.56,add=1.436916667,end=40: the end itself is no beat
    [InlineData(13, 56, 0.073f, 46.772f)] // five starts, each stepped by 4.2454 below 48, merged in time order
    [InlineData(19, 18, 2.58f, 37.582f)]  // points=...,end=40: the listed times only
    public void The_beat_list_is_read_from_the_level_data(int n, int count, float first, float last)
    {
        var beats = Beats(Level(n, false), n);
        Assert.Equal(count, beats.Length);
        Assert.Equal(first, beats[0], 2);
        Assert.Equal(last, beats[^1], 2);
        Assert.Equal(beats.OrderBy(b => b), beats);
    }

    /// <summary>The first beat of level 5 is at 1.56 s: a tap `frames` frames after the track starts.</summary>
    [Theory]
    [InlineData(47, 1f, "大笑")]   // 0.007 s off: 10 points
    [InlineData(50, 0.8f, "微笑")] // 0.107 s off: 7 + 1
    [InlineData(56, 0.3f, "难过")] // 0.307 s off: 2 + 1
    [InlineData(62, 0f, null)]     // 0.507 s off, past the 0.4 s tolerance: a miss, the tap is ignored
    public void A_tap_scores_by_its_distance_from_the_beat(int frames, float bar, string face)
    {
        var game = Level(5).Wait((frames - 1) / 30f).Do("click " + UFO);
        Assert.Equal(bar, game.Get<UISlider>("UI Root/Mgr/5/object/Slider").value, 3);
        Assert.Equal(face, game.Find("UI Root/btn/Num(Clone)")?.GetComponent<UISprite>().spriteName);
    }

    [Fact]
    public void Level_6_passes_when_the_pictures_are_in_the_order_of_the_sounds()
    {
        var game = Level(6).Wait(6);
        game.Do("drag " + Grid6 + "boxing1_1 640 410", "click " + UFO);
        Assert.Equal("60", game.Digits(6));
        game.Wait(2).Do("drag " + Grid6 + "boxing1_1 640 600", "click " + UFO);
        Assert.Equal(new[] { "boxing1_1", "boxing1_2", "boxing1_3", "boxing1_4", "boxing1_5" },
            game.Find(Grid6.TrimEnd('/')).transform.Cast<Transform>().OrderByDescending(t => t.localPosition.y).Select(t => t.name));
        Assert.Equal("100", game.Digits(6));
        game.Wait(2.5f);
        Assert.NotNull(game.Find("UI Root/Mgr/6/NextPoint(Clone)"));
    }

    [Fact]
    public void Level_12_passes_with_the_three_ok_sounds()
    {
        var game = Level(12).Wait(4);
        var icons = game.Find(Grid12.TrimEnd('/')).transform.Cast<Transform>();
        Assert.Equal("ABCDEF", string.Concat(icons.Select(t => t.GetComponentInChildren<UILabel>().text)));
        Assert.Equal(MainMgr.mission.标准.Split(',').OrderBy(s => s), icons.Select(t => t.name).OrderBy(s => s));
        game.Do("click " + Grid12 + "duoxuan10_1ok", "click " + Grid12 + "duoxuan10_3ok", "click " + Grid12 + "duoxuan10_5ok", "click " + UFO);
        Assert.Equal("成功", game.Get<UILabel>("UI Root/Mgr/12/point(Clone)/content").text);
        game.Wait(2.5f);
        Assert.NotNull(game.Find("UI Root/Mgr/12/NextPoint(Clone)"));
    }

    /// <summary>Only the exact set of "ok" sounds passes; a second tap takes an icon back out.</summary>
    [Theory]
    [InlineData("1ok,3ok", "失败")]
    [InlineData("1ok,3ok,2", "失败")]
    [InlineData("1ok,2,3ok,5ok,2", "成功")]
    public void The_selection_must_be_the_exact_set(string picks, string result)
    {
        var game = Level(12).Wait(4);
        foreach (var p in picks.Split(',')) game.Do("click " + Grid12 + "duoxuan10_" + p);
        game.Do("click " + UFO);
        Assert.Equal(result, game.Get<UILabel>("UI Root/Mgr/12/point(Clone)/content").text);
        Assert.Equal(result == "成功" ? "" : "过关失败", game.Get<UILabel>("UI Root/Mgr/12/object/score").text);
    }
}
