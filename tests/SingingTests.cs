/*
 * Tests the singing levels and the voice level through the Game harness, then tests the
 * CompareSound helpers directly. Sine tones are synthesised and written as a 16-bit mono WAV, and
 * the microphone is pointed at it through an environment variable. Pressing and holding the UFO
 * button stands for singing. The level tests check the played clips, the saved recording, the
 * score label and the pass popup. The voice test runs a local SpeechServer on a background thread
 * and points the web host at it until the test ends.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using Xunit;

/// <summary>The singing levels 4, 14, 20 (GuanKa_mic, CompareSound) and the voice level 21 (GuanKa_voice).</summary>
public class SingingTests
{
    /// <summary>
    /// One rate shared by tone synthesis, the WAV header and the pitch-error calls, so sample
    /// counts and periods agree; at 22050 a 441 Hz tone has a period of exactly 50 samples.
    /// </summary>
    const int Rate = 22050;

    /// <summary>
    /// Tone 1 is 110 Hz and each step is a semitone, so tone 13 gives 220 Hz and tone 16 about
    /// 261.6 Hz.
    /// </summary>
    static double Hz(int tone) { return 110 * Math.Pow(2, (tone - 1) / 12.0); }

    /// <summary>Samples of the tones (Hz, 0 = silence), each lasting its seconds.</summary>
    static float[] Tones(params (double hz, double sec)[] parts)
    {
        // Each part contributes (int)(sec × Rate) samples of a sine at amplitude 0.6, and the
        // parts are concatenated in order; hz 0 yields sin(0) everywhere, which is silence.
        return parts.SelectMany(p => Enumerable.Range(0, (int)(p.sec * Rate)).Select(i => (float)(0.6 * Math.Sin(2 * Math.PI * p.hz * i / Rate)))).ToArray();
    }

    /// <summary>A 16-bit mono WAV for the microphone to record from.</summary>
    static string Wav(params (double hz, double sec)[] parts)
    {
        // Scaling by 32767 turns each float into a 16-bit sample of two bytes; at amplitude 0.6
        // the peaks reach about 19660 and cannot overflow a short.
        var pcm = Tones(parts).SelectMany(f => BitConverter.GetBytes((short)(f * 32767))).ToArray();
        var w = new BinaryWriter(new MemoryStream());
        // A 44-byte RIFF header: the RIFF size is 36 plus the data bytes, the fmt chunk is 16
        // bytes, format 1 is PCM, and there is one channel.
        w.Write("RIFF"u8); w.Write(36 + pcm.Length); w.Write("WAVEfmt "u8); w.Write(16); w.Write((short)1); w.Write((short)1);
        // Byte rate is Rate × 2 and block align is 2 because each mono frame is one 16-bit sample;
        // then comes the data chunk length and the samples.
        w.Write(Rate); w.Write(Rate * 2); w.Write((short)2); w.Write((short)16); w.Write("data"u8); w.Write(pcm.Length); w.Write(pcm);
        // Always the same file name, so each call overwrites the file the previous test recorded
        // from.
        string path = Path.Combine(Game.DataPath, "mic.wav");
        File.WriteAllBytes(path, ((MemoryStream)w.BaseStream).ToArray());
        return path;
    }

    /// <summary>
    /// Points the microphone at the file for one press, hold and release, with one second of wait
    /// after the release. The variable is cleared in finally, even if Do throws, so later steps
    /// never record from a stale file.
    /// </summary>
    static Game Sing(Game game, string mic, float hold)
    {
        Environment.SetEnvironmentVariable("UNITY_MICROPHONE", mic);
        try { return game.Do("press UI Root/btn/UFO", "wait " + hold, "release UI Root/btn/UFO", "wait 1"); }
        finally { Environment.SetEnvironmentVariable("UNITY_MICROPHONE", null); }
    }

    /// <summary>
    /// Reads the label of the Score(Clone) object that the level spawns under its object node.
    /// </summary>
    static string Score(Game game, int level) { return game.Get<UILabel>("UI Root/Mgr/" + level + "/object/Score(Clone)/label").text; }

    [Theory]
    [InlineData(4, "16,20,23,28", 0.5, "myClip 1.99s")]
    [InlineData(14, "32,30,32,30,32,30,32,35,32,30,30,32,32", 0.25, "myClip 3.23s")]
    public void Singing_the_melody_scores_at_least_80_saves_the_recording_and_passes(int level, string melody, double note, string synthesised)
    {
        // The first click plays the first note's prefab clip for 1 s; the second plays the whole
        // synthesised melody, 1.99 s for level 4.
        var game = new Game().Jump(level).Do($"click UI Root/Mgr/{level}/pic/sound", "wait 4");
        Assert.Contains($"play UI Root/Mgr/{level}/pic/sound {melody.Split(',')[0]}(Clone) 1.00s", game.Lines);
        game.Do($"click UI Root/Mgr/{level}/pic/sound", "wait 4");
        Assert.Equal($"play UI Root/Mgr/{level}/pic/sound {synthesised}", game.Lines.Last());

        // The hold equals the note count times the note length: 4 × 0.5 = 2 s for level 4 and 13 ×
        // 0.25 = 3.25 s for level 14.
        Sing(game, Wav(melody.Split(',').Select(t => (Hz(int.Parse(t)), note)).ToArray()), (float)(melody.Split(',').Length * note));
        Assert.Contains($"play UI Root/Mgr/{level}/pic/sound Microphone 20.00s", game.Lines);
        Assert.True(File.Exists(Path.Combine(Game.DataPath, "test222.wav")));
        Assert.Equal(">=80！", Score(game, level));
        Assert.NotNull(game.Wait(2).Find($"UI Root/Mgr/{level}/NextPoint(Clone)"));
    }

    [Fact]
    public void A_hold_under_a_second_is_refused_and_a_wrong_song_scores_low_without_the_popup()
    {
        // The wrong tones (300, 440, 350 and 600 Hz) are far from level 4's tones 16, 20, 23 and
        // 28, which are about 261.6, 329.6, 392 and 523.3 Hz.
        var game = new Game().Jump(4).Do("click UI Root/Mgr/4/pic/sound", "wait 3");
        string wrong = Wav((300, .5), (440, .5), (350, .5), (600, .5));
        Sing(game, wrong, 0.5f);
        Assert.Equal("时间太短,不足1秒", game.Get<UILabel>("UI Root/btn/UFO/lab").text);
        Assert.Null(game.Find("UI Root/Mgr/4/object/Score(Clone)"));

        // A 2 s hold is accepted, but the mismatched pitches score under 80, and no popup appears
        // within 3 s.
        Sing(game, wrong, 2);
        Assert.Equal("<80...", Score(game, 4));
        Assert.Null(game.Wait(3).Find("UI Root/Mgr/4/NextPoint(Clone)"));
    }

    [Theory]
    [InlineData("妈妈", true)]
    [InlineData("爸爸", false)]
    public void The_voice_level_passes_when_the_speech_service_hears_mama(string word, bool passes)
    {
        // The server answers with the given word; IsBackground keeps its thread from holding the
        // process open.
        var server = new SpeechServer(word);
        new Thread(server.Run) { IsBackground = true }.Start();
        // Level 21 follows level 20 only: icon 20 open, the pass popup's go-on.
        var game = new Game(config: string.Concat(Enumerable.Range(1, 21).Select(i => "\r\n" + i + "=" + (i < 20 ? 3 : 20 - i))));
        // Level 21 sends to this local host; finally restores Game.ClosedHost and stops the
        // server.
        Environment.SetEnvironmentVariable("UNITY_WWW_HOST", "http://127.0.0.1:" + server.Port);
        try
        {
            // Icon 20 is opened from the title, then key S, the popup's cancel and a 12-second
            // wait bring up level 21, whose sound button is clicked.
            game.Do("wait 2", "click UI Root/btn/btnGrid/start", "click UI Root/btn/scorllView/Scroll View/grid/20", "wait 8",
                    "key S", "wait 2", "click UI Root/Mgr/20/NextPoint(Clone)/cancel", "wait 12", "click UI Root/Mgr/21/pic/sound");
            // Which branch runs depends on the real reachability of the test machine, so each
            // machine checks only one of the two paths.
            if (UnityEngine.Application.internetReachability == UnityEngine.NetworkReachability.NotReachable)
            {   // no network on this machine: the press shows the notice and sends nothing
                game.Do("press UI Root/btn/UFO", "wait 1", "release UI Root/btn/UFO");
                Assert.Equal("当前没有网络", game.Get<UILabel>("UI Root/Mgr/obj").text);
                Assert.DoesNotContain(game.Lines, l => l.Contains("server_api"));
                return;
            }
            // The pitch of this recording does not matter here; only the word the server returns
            // decides the outcome.
            Sing(game, Wav((200, 1), (250, 1)), 2);
            Assert.Contains("play UI Root/btn/UFO Microphone 10.00s", game.Lines);
            Assert.Contains(game.Lines, l => l.StartsWith("log: {") && l.Contains("\"result\":[\"" + word + "\"]"));
            // Only the first InlineData word yields the pass popup.
            Assert.Equal(passes, game.Wait(2).Find("UI Root/Mgr/21/NextPoint(Clone)") != null);
        }
        finally { Environment.SetEnvironmentVariable("UNITY_WWW_HOST", Game.ClosedHost); server.Stop(); }
    }

    [Theory]
    [InlineData(441, 441, 0, 1)]       // a period of 50 samples, as expected
    [InlineData(490, 441, 18, 22)]     // 45 samples on 50: 5 off is 20
    [InlineData(0, 441, 110, 110)]     // silence: no peaks to measure
    public void The_pitch_error_is_the_period_deviation_over_the_expected_period_times_200(double sung, int expected, float low, float high)
    {
        // The expected array holds one frequency per note; the recording is split among them.
        float error = CompareSound.get_获取录音误差百分比(Tones((sung, 1)), new[] { expected }, Rate);
        Assert.InRange(error, low, high);
    }

    [Fact]
    public void The_worst_note_counts()
    {
        // The first note is exact and the second is 20 off; the assertion expects 18 to 22, the
        // worse note's error, rather than the average of about 10.
        float error = CompareSound.get_获取录音误差百分比(Tones((441, .5), (490, .5)), new[] { 441, 441 }, Rate);
        Assert.InRange(error, 18, 22);
    }

    [Fact]
    public void Silence_trimming_drops_quiet_runs_of_100_samples_or_more()
    {
        // Local helper: n copies of one level.
        float[] run(float level, int n) => Enumerable.Repeat(level, n).ToArray();
        // The first 99 quiet samples form a run under 100 and stay. The 100 samples at .04 and the
        // 150 zeros are runs of 100 or more and go. The two loud runs of 50 join into 100, leaving
        // 199 samples.
        var recording = run(.01f, 99).Concat(run(.5f, 50)).Concat(run(.04f, 100)).Concat(run(.5f, 50)).Concat(run(0, 150)).ToArray();
        Assert.Equal(run(.01f, 99).Concat(run(.5f, 100)), CompareSound.get_截断空白音后的录音(recording));
    }
}
