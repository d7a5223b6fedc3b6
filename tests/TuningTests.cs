using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The tuning levels (GuanKa_rate): sliders on a line dragged to tones, a glide played and scored.</summary>
public class TuningTests
{
    static readonly int[] Level2 = { 32, 33, 34, 35, 36, 38, 40, 42, 44, 45, 46, 46, 45, 44, 42, 40, 38, 36, 35, 34, 33, 32 };

    /// <summary>Screen y of a tone on a level 2 slider: the grid's middle is at screen 310, its 400 units span tones 28..53.</summary>
    static int Y(int tone) { return (int)Math.Round(110 + (tone - 27.5) * 400 / 26); }

    static Game JumpTo2()
    {
        return new Game().Jump(2).Do("click UI Root/Mgr/2/pic/sound").Wait(3);
    }

    static Game Drag(Game game, Func<int, int> tone)
    {
        for (int i = 0; i < Level2.Length; i++) game.Do("drag UI Root/Mgr/2/object/grid/" + i + "/bar 640 " + Y(tone(i)));
        return game;
    }

    [Fact]
    public void Level_2_sliders_dragged_to_the_reference_pass_with_100()
    {
        var game = JumpTo2();
        Assert.Contains("play UI Root/Mgr/2/pic/sound myClip 2.07s", game.Lines);
        Drag(game, i => Level2[i]).Do("click UI Root/btn/UFO").Wait(1);
        Assert.Contains("play UI Root/btn/UFO myClip 2.07s", game.Lines);
        Assert.Equal("100", game.Digits(2));
        Assert.Equal(">=90！", game.Get<UILabel>("UI Root/Mgr/2/object/Score(Clone)/label").text);
        game.Wait(3);
        Assert.NotNull(game.Find("UI Root/Mgr/2/NextPoint(Clone)"));
    }

    /// <summary>A slider within 5 tones earns 10 less its distance over 5 x count; further off, or never set (0), nothing.
    /// The pass mark is 90 in the first minute, 80 in the second.</summary>
    [Theory]
    [InlineData(4, 11, 0, "98", true)]     // 11 sliders 4 off: (110 + 11 x (1 - 4/110) x 10) / 220
    [InlineData(8, 11, 0, "50", false)]    // 11 sliders 8 off earn nothing
    [InlineData(6, 4, 0, "81", false)]     // 81.8 is under 90 in the first minute
    [InlineData(6, 4, 61, "81", true)]     // and passes after it
    [InlineData(0, 22, 0, "0", false)]     // untouched sliders read 0 and are skipped
    public void Level_2_scores_by_distance_and_time(int off, int count, float waitFirst, string score, bool pass)
    {
        var game = JumpTo2().Wait(waitFirst);
        if (off > 0) Drag(game, i => i < count ? Level2[i] + (Level2[i] > 45 ? -off : off) : Level2[i]);
        game.Do("click UI Root/btn/UFO").Wait(1);
        Assert.Equal(score, game.Digits(2));
        game.Wait(3);
        Assert.Equal(pass, game.Find("UI Root/Mgr/2/NextPoint(Clone)") != null);
    }

    /// <summary>DragOverPinLv: the pointer's height in the grid is the line's point; tone = (int)(rate x 26) + 28, rate = y/400 + 0.5.</summary>
    [Fact]
    public void Level_2_drag_height_gives_the_tone_and_the_line_point()
    {
        var game = JumpTo2().Do("drag UI Root/Mgr/2/object/grid/3/bar 640 179");
        Assert.Equal("32", game.Get<UILabel>("UI Root/Mgr/2/object/grid/3/Label").text);
        var line = game.Get<LineRenderer>("UI Root/Mgr/2/object/grid/New Game Object");
        Assert.Equal(new Vector3(-285.71f, -131, 0).ToString(), line.GetPosition(3).ToString());
        Assert.Equal(0f, line.GetPosition(4).y);
    }

    [Theory]
    [InlineData(13, 220)]
    [InlineData(0, 0)]      // at 1 or less: 110 x tone
    public void Tone_to_frequency_climbs_a_semitone_a_step_from_110(int tone, int hz)
    {
        Assert.Equal(hz, SoundBase.do_音调转频率(tone));
    }

    [Theory]
    [InlineData(2, 0.2f, 5, 0.8f, "3:0.4 4:0.6 2:0.2 5:0.8")]
    [InlineData(5, 0.8f, 2, 0.2f, "3:0.4 4:0.6 5:0.8 2:0.2")]
    [InlineData(2, 0.2f, 3, 0.8f, "2:0.2 3:0.8")]
    public void Filling_adds_the_whole_steps_between_then_both_ends(float x1, float y1, float x2, float y2, string points)
    {
        var l = SoundBase.do_插值计算(new Vector3(x1, y1, 0), new Vector3(x2, y2, 0));
        Assert.Equal(points, string.Join(" ", l.Select(p => p.x + ":" + Math.Round(p.y, 3))));
    }
}
