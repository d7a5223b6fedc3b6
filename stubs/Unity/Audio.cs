// Stand-in for Unity's sound (AudioClip, AudioSource, Microphone) on simulated time: a source plays its
// clip for the clip's length; the microphone records from the WAV file named by UNITY_MICROPHONE.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        [SerializeField] internal float[] data = new float[0];
        [SerializeField] internal int _channels = 1, _frequency;
        public int samples { get { return _channels == 0 ? 0 : data.Length / _channels; } }
        public int channels { get { return _channels; } }
        public int frequency { get { return _frequency; } }
        public float length { get { return _frequency == 0 ? 0 : (float)samples / _frequency; } }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool _3D, bool stream) { return Create(name, lengthSamples, channels, frequency, stream); }
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, data = new float[lengthSamples * channels], _channels = channels, _frequency = frequency };
        }
        public bool GetData(float[] buffer, int offsetSamples)
        {
            int from = offsetSamples * _channels, n = Math.Min(buffer.Length, data.Length - from);
            if (n > 0) Array.Copy(data, from, buffer, 0, n);
            return true;
        }
        public bool SetData(float[] buffer, int offsetSamples)
        {
            int from = offsetSamples * _channels, n = Math.Min(buffer.Length, data.Length - from);
            if (n > 0) Array.Copy(buffer, 0, data, from, n);
            return true;
        }

        /// <summary>Reads a PCM WAV file (8 or 16 bit).</summary>
        public static AudioClip FromWav(string name, byte[] b)
        {
            int pos = 12, channels = 1, rate = 8000, bits = 16;
            float[] samples = new float[0];
            while (pos + 8 <= b.Length)
            {
                string id = System.Text.Encoding.ASCII.GetString(b, pos, 4);
                int size = BitConverter.ToInt32(b, pos + 4);
                if (id == "fmt ") { channels = BitConverter.ToInt16(b, pos + 10); rate = BitConverter.ToInt32(b, pos + 12); bits = BitConverter.ToInt16(b, pos + 22); }
                if (id == "data")
                {
                    size = Math.Min(size, b.Length - pos - 8);
                    int step = bits / 8;
                    samples = new float[size / step];
                    for (int i = 0; i < samples.Length; i++)
                        samples[i] = bits == 8 ? (b[pos + 8 + i] - 128) / 128f : BitConverter.ToInt16(b, pos + 8 + i * 2) / 32768f;
                }
                pos += 8 + size + (size & 1);
            }
            return new AudioClip { name = name, data = samples, _channels = channels, _frequency = rate };
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1;
        public float time;
        bool playing;
        static readonly List<AudioSource> sources = new List<AudioSource>();
        static AudioSource()
        {
            Engine.tickers.Add(Tick);
            Engine.clearers.Add(sources.Clear);
        }

        public bool isPlaying { get { return playing; } }

        public void Play()
        {
            if (clip == null) return;
            time = 0;
            playing = true;
            if (!sources.Contains(this)) sources.Add(this);
            // Play only starts the simulated clock and prints a line through Engine.Output. No
            // sound is made and volume is never read.
            Engine.Output(string.Format("play {0} {1} {2:0.00}s{3}", Engine.PathOf(gameObject), clip.name, clip.length, loop ? " loop" : ""));
        }
        public void Stop() { playing = false; time = 0; }

        static void Tick()
        {
            foreach (var s in sources.ToArray())
            {
                if (s.destroyed || !s.playing || s.clip == null) { s.playing = false; sources.Remove(s); continue; }
                s.time += Time.deltaTime;
                if (s.time < s.clip.length) continue;
                if (s.loop && s.clip.length > 0) s.time -= s.clip.length;
                else { s.Stop(); sources.Remove(s); }
            }
        }
    }

    /// <summary>Records what the WAV named by UNITY_MICROPHONE holds, for as long as the recording runs.</summary>
    public static class Microphone
    {
        static AudioClip recording;
        static float elapsed;
        static int maxSeconds;
        static Microphone() { Engine.tickers.Add(Tick); }

        public static AudioClip Start(string deviceName, bool loop, int lengthSec, int frequency)
        {
            // The device name and the loop flag are ignored. The clip stays silent until End fills
            // it all at once from the WAV file, and recording always ends at lengthSec. Unity
            // fills the clip while recording, and with loop set it wraps around to the clip's
            // start instead of stopping.
            recording = AudioClip.Create("Microphone", lengthSec * frequency, 1, frequency, false);
            elapsed = 0;
            maxSeconds = lengthSec;
            return recording;
        }
        /// <summary>
        /// This answers for any device name while a recording runs, where Unity checks the device
        /// named.
        /// </summary>
        public static bool IsRecording(string deviceName) { return recording != null; }
        public static void End(string deviceName)
        {
            if (recording == null) return;
            string path = Environment.GetEnvironmentVariable("UNITY_MICROPHONE");
            if (!string.IsNullOrEmpty(path) && File.Exists(path))
            {
                var source = AudioClip.FromWav("mic", File.ReadAllBytes(path));
                int n = Math.Min(recording.samples, (int)(elapsed * recording.frequency));
                for (int i = 0; i < n; i++)
                {
                    int at = (int)((long)i * source.frequency / recording.frequency);
                    if (at >= source.samples) break;
                    float sum = 0;
                    for (int c = 0; c < source.channels; c++) sum += source.data[at * source.channels + c];
                    recording.data[i] = sum / source.channels;
                }
            }
            recording = null;
        }
        static void Tick()
        {
            if (recording == null) return;
            elapsed += Time.deltaTime;
            if (elapsed >= maxSeconds) End(null);
        }
    }
}
