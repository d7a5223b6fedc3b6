/*
 * Runs the tool scenes DevelopRate, LineMgr, PainoLop and SoundTest through Game with slide, drag,
 * type and click commands. The checks are on logged lines, labels, slider positions and clip
 * lengths. MakeSound is also called directly: a glide's pitch is measured along the clip by
 * counting zero crossings, and the WAV writer's bytes are read back field by field.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using Xunit;

public class ToolTests
{
    [Fact]
    public void DevelopRate_builds_sliders_sets_them_switches_and_plays()
    {
        // Slider value 0.2 yields five sliders placed 350 apart, from -750 to 650.
        var game = new Game("DevelopRate").Do("slide UI Root/单音数量 0.2");
        Assert.Equal(new float[] { -750, -400, -50, 300, 650 }, SoundBase._soundlist.Select(s => s.transform.localPosition.x));
        Assert.Equal("12", game.Get<UILabel>("UI Root/UISlider/2/Label").text);
        game.Do("click UI Root/play");
        // Assuming 0.3 s per glide, the clip length counts the glides, so five sliders give four.
        Assert.Equal(4, (int)Math.Round(game.Get<AudioSource>("UI Root/Mgr").clip.length / 0.3));
        // After the click on 音量, the drag moves the second value, shown in Label2 with a blue
        // Thumb2, while Label keeps the tone.
        game.Do("drag UI Root/UISlider/0 100 460", "drag UI Root/UISlider/4 100 460", "click UI Root/音量", "drag UI Root/UISlider/2 100 260");
        Assert.Equal("15", game.Get<UILabel>("UI Root/UISlider/2/Label").text);
        Assert.Equal("0.23", game.Get<UILabel>("UI Root/UISlider/2/Label2").text);
        Assert.Equal(Color.blue, game.Get<UISprite>("UI Root/UISlider/2/Thumb2").color);
        // The click on 频率 switches back, and playing still gives four glides.
        game.Do("click UI Root/频率", "click UI Root/play");
        Assert.Equal(4, (int)Math.Round(game.Get<AudioSource>("UI Root/Mgr").clip.length / 0.3));
    }

    [Fact]
    public void LineMgr_draws_pitch_then_volume_and_plays_them()
    {
        // Five columns: dragging columns 0 and 4 fills the tones in between linearly, 600 down to
        // 400 in steps of 50. After 音量, the volumes run from 1 to 0.25 in steps of 0.1875.
        var game = new Game("LineMgr").Do("slide UI Root/数量 0.25", "click UI Root/create",
            "drag UI Root/UISlider/0 0 460", "drag UI Root/UISlider/4 0 260", "click UI Root/音量",
            "drag UI Root/UISlider/0 0 560", "click UI Root/play");
        Assert.Contains("log: 频率：600, 550, 500, 450, 400, ", game.Lines);
        Assert.Contains("log: 音量：1,0.8125,0.625,0.4375,0.25,", game.Lines);
        Assert.Contains("play UI Root/Mgr myClip 1.19s", game.Lines);
        // Rebuilt with fewer columns, a drag starts afresh.
        game.Do("drag UI Root/UISlider/4 0 460", "slide UI Root/数量 0.1", "click UI Root/create", "drag UI Root/UISlider/1 0 460");
        // The only check after rebuilding is that no line mentions an Exception.
        Assert.DoesNotContain(game.Lines, l => l.Contains("Exception"));
    }

    [Fact]
    public void PainoLop_plays_tones_and_piano_samples_and_sums_up()
    {
        // Rows 1 and 2 are typed as 20 and 25; the summary shows the three tones 12, 20 and 25.
        var game = new Game("PainoLop").Do("slide UI Root/单音数量 0.1", "click UI Root/create",
            "type UI Root/painoRate/1/Label 20", "type UI Root/painoRate/2/Label 25",
            "click UI Root/钢琴播放", "click UI Root/play").Wait(1);
        Assert.Equal("频率范围：13-25,单音时长：0.5,单音数量：3\n单音频率：12,20,25,", game.Get<UILabel>("UI Root/saveTxt").text);
        // The synthesised clip plays first, then one piano sample per tone, each 1 s long.
        Assert.Equal(new[] { "myClip 1.49s", "12(Clone) 1.00s", "20(Clone) 1.00s", "25(Clone) 1.00s" },
            game.Lines.Where(l => l.StartsWith("play")).Select(l => l.Substring("play UI Root/Mgr ".Length)));
    }

    [Fact]
    public void SoundTest_saves_and_plays_its_clips_and_measures_the_test_sound()
    {
        // Just loading the scene writes both WAV files, plays two clips and logs the error whose
        // third colon-separated field is parsed.
        var game = new Game("SoundTest");
        Assert.True(File.Exists(Path.Combine(Game.DataPath, "tttx.wav")) && File.Exists(Path.Combine(Game.DataPath, "tttx2.wav")));
        Assert.Contains("play SoundTest/MakeSound myClip 2.69s", game.Lines);
        Assert.Contains("play SoundTest/MakeSound2 myClip 0.01s", game.Lines);
        var error = float.Parse(game.Lines.Single(l => l.StartsWith("log: all wuCha:")).Split(':')[2]);
        Assert.InRange(error, 0, 5);
    }

    /// <summary>Upward zero crossings a second over [from, to).</summary>
    static float Pitch(float[] d, int from, int to)
    {
        // Counts negative-to-nonnegative crossings in the window and scales by 22050 over its
        // length: 30 crossings in 2205 samples (0.1 s) give 300 Hz.
        int n = 0;
        for (int i = from + 1; i < to; i++) if (d[i - 1] < 0 && d[i] >= 0) n++;
        return n * 22050f / (to - from);
    }

    [Fact]
    public void MakeSound_glides_from_one_pitch_to_the_next()
    {
        // A glide from 300 to 600 Hz: the window near the clip's middle should read near the
        // midpoint of 450 Hz, and the last 0.1 s near 600 Hz.
        var clip = MakeSound.getClip_平滑音(new[] { 300, 600 }, null, 1f, 1);
        var d = new float[clip.samples];
        clip.GetData(d, 0);
        Assert.InRange(d.Length, 21000, 22050);
        Assert.InRange(Pitch(d, 0, 2205), 280, 330);
        Assert.InRange(Pitch(d, 9922, 12127), 420, 480);
        Assert.InRange(Pitch(d, d.Length - 2205, d.Length), 570, 620);
    }

    [Fact]
    public void SaveWavFile_adds_wav_and_writes_a_16_bit_PCM_header()
    {
        new Game("SoundTest");
        // Only the first two of 100 samples are set; the file then holds 44 header bytes plus 200
        // data bytes, giving 244.
        var clip = AudioClip.Create("c", 100, 1, 22050, false);
        clip.SetData(new[] { 0.5f, -1f }, 0);
        Assert.True(MakeSound.SaveWavFile("h", clip));
        var b = File.ReadAllBytes(Path.Combine(Game.DataPath, "h.wav"));
        Assert.Equal(244, b.Length);
        Assert.Equal("RIFF|WAVE|fmt |data", string.Join("|", new[] { 0, 8, 12, 36 }.Select(i => Encoding.ASCII.GetString(b, i, 4))));
        // The RIFF size is 244 - 8 = 236 and the byte rate is 22050 × 2 = 44100.
        Assert.Equal(new[] { 236, 16, 22050, 44100, 200 }, new[] { 4, 16, 24, 28, 40 }.Select(i => BitConverter.ToInt32(b, i)));
        // 0.5 × 32767 is 16383.5, read back as 16383, and -1 gives -32767.
        Assert.Equal(new short[] { 1, 1, 2, 16, 16383, -32767 }, new[] { 20, 22, 32, 34, 44, 46 }.Select(i => BitConverter.ToInt16(b, i)));
    }

    [Theory]
    [InlineData(0.25, "10", "15", "16", 2)]  // a step of exactly the filter value is kept
    [InlineData(0.25, "10", "17", "18", 1)]  // up by more than 5: that glide is dropped
    [InlineData(0.25, "17", "10", "11", 1)]  // down by more than 5 too
    [InlineData(0.25, "10", "17", "10", 0)]  // nothing left: no clip
    public void DevelopRate_drops_the_glides_that_jump_more_than_the_filter(float filter, string a, string b, string c, int glides)
    {
        // Filter 0.25 is the 5-tone limit of the cases above; three sliders give at most two
        // glides, and a glide that jumps further is dropped.
        var game = new Game("DevelopRate").Do("slide UI Root/过滤值 " + filter, "slide UI Root/单音数量 0.1",
            "type UI Root/UISlider/0/Label " + a, "type UI Root/UISlider/1/Label " + b, "type UI Root/UISlider/2/Label " + c, "click UI Root/play");
        var clip = game.Get<AudioSource>("UI Root/Mgr").clip;
        Assert.Equal(glides, clip == null ? 0 : (int)Math.Round(clip.length / 0.3));
        // With every glide dropped the clip stays null, and the length error is logged.
        Assert.Equal(glides == 0, game.Printed("log: errror:创建的剪辑长度必须大于0"));
    }
}
