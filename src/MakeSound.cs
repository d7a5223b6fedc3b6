/*
 * Synthesizes tone sequences as mono sine-wave AudioClips at a fixed 22050 Hz, and can write a
 * clip out as a 16-bit PCM WAV file. Both clip builders loop over the given frequencies and ask
 * getDataBy频率 for one segment per tone or per tone pair, then concatenate the segments. One phase
 * value is threaded by ref through every call, so each segment starts where the previous one was
 * cut. SaveWavFile reserves a 44-byte header, writes the samples, then seeks back to fill in that
 * header.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;

public class MakeSound : MonoBehaviour
{
    public AudioSource source;
    /// <summary>
    /// Sample rate of every generated clip; each segment's sample count is its duration times this
    /// value.
    /// </summary>
    static int myFrequency = 22050;
    // Use this for initialization
    void Start()
    {
        testSound();

    }

    void testSound()
    {
        // Four frequencies give three gliding segments per pass (311→443, 443→311, 311→443), so
        // three passes yield nine segments of at most about 6615 samples (0.3 s × 22050) each,
        // with volume ramping between neighbouring entries.
        source.clip = getClip_平滑音(new int[] { 311, 443, 311, 443 }, new float[] { 1f, 1f, 0.4f, 0.55f }, 0.3f, 3);
        source.loop = false;
        // If getClip_平滑音 returned null, ConvertAndWrite dereferences that null clip and throws.
        SaveWavFile("tttx.wav", source.clip);

        source.Play();
    }
    //创建声音 角频率和相位角是用来控制声音sin的，最后一个函数用整数形式来传参数比较方便。
    public static AudioClip getClip_弹琴(int[] i_单音频率, float[] f_单音音量, float f_时长, int i_循环次数)
    {

        if (i_单音频率 == null)
        {
            return null;
        }
        float vol_start = 1f, vol_end = 1f;
        // Any exception, such as f_单音音量 having fewer entries than i_单音频率, is logged and turns into
        // a null return.
        try
        {
            List<float> data = new List<float>();
            int i_clip_length = 0;
            // Shared across all tones and passes: getDataBy频率 reads it as a starting phase and
            // overwrites it with the phase at which its segment was cut.
            float f_相位偏移_大循环 = 0f;
            for (int i_循环索引 = 0; i_循环索引 < i_循环次数; i_循环索引++)
            {
                for (int i_频率索引 = 0; i_频率索引 < i_单音频率.Length; i_频率索引++)
                {
                    if (f_单音音量 != null)
                    {
                        // Each frequency becomes a steady tone: the same value is passed as start
                        // and end frequency, and one volume entry as both start and end volume,
                        // which stays 1 when f_单音音量 is null.
                        vol_start = vol_end = f_单音音量[i_频率索引];
                    }
                    float[] c_data = getDataBy频率(i_单音频率[i_频率索引], i_单音频率[i_频率索引], vol_start, vol_end, f_时长, ref f_相位偏移_大循环);
                    i_clip_length += c_data.Length;
                    data.AddRange(c_data);
                }
            }

            // Mono, non-streamed clip whose length is the sum of the trimmed segment lengths, not
            // tones × duration × rate.
            AudioClip aClip = AudioClip.Create("myClip", i_clip_length, 1, myFrequency, false, false);
            aClip.SetData(data.ToArray(), 0);
            return aClip;

        }
        catch
        {

            Debug.Log("errror");
            return null;
        }


    }


    /// <summary>
    /// 取得剪辑，这个剪辑是平滑音，相当于弹奏钢琴音时平稳的过渡到下个音,结果是样本点较少的列表。
    /// </summary>
    public static AudioClip getClip_平滑音(int[] i_单音频率, float[] f_单音音量, float f_时长, int i_循环次数, List<int> i_过滤值 = null)
    {

        if (i_单音频率 == null)
        {
            return null;
        }
        float vol_start = 1f, vol_end = 1f;
        try
        {
            List<float> data = new List<float>();
            int i_clip_length = 0;
            //相位偏移
            float f_相位偏移_大循环 = 0f;
            for (int i_大循环 = 0; i_大循环 < i_循环次数; i_大循环++)
            {
                int i_索引 = 0;
                // Walks adjacent pairs, so n frequencies give n−1 segments, each gliding from
                // entry i to entry i+1; a single frequency produces nothing and ends at the
                // zero-length check below.
                for (int i_频率索引 = 0; i_频率索引 < i_单音频率.Length - 1; i_频率索引++)
                {
                    // i_过滤值 lists pair indices to skip, matched one entry at a time in order and
                    // restarted each pass, so it must be ascending: with {1} and four frequencies,
                    // pairs 0 and 2 are kept and pair 1 is dropped.
                    if (i_过滤值 != null && i_过滤值.Count > 0 && i_索引 < i_过滤值.Count && i_过滤值[i_索引] == i_频率索引)
                    {
                        i_索引++;
                        continue;
                    }
                    if (f_单音音量 != null)
                    {
                        // Volume ramps from this tone's entry to the next one's, so f_单音音量 needs
                        // at least as many entries as i_单音频率.
                        vol_start = f_单音音量[i_频率索引];
                        vol_end = f_单音音量[i_频率索引 + 1];
                    }

                    float[] c_data = getDataBy频率(i_单音频率[i_频率索引], i_单音频率[i_频率索引 + 1], vol_start, vol_end, f_时长, ref f_相位偏移_大循环);
                    i_clip_length += c_data.Length;
                    data.AddRange(c_data);
                }
            }
            // Reached when every pair was filtered, fewer than two frequencies were given, i_循环次数
            // is not positive, or every segment trimmed to empty.
            if (i_clip_length == 0)
            {

                Debug.Log("errror:创建的剪辑长度必须大于0");
                return null;
            }
            AudioClip aClip = AudioClip.Create("myClip", i_clip_length, 1, myFrequency, false, false);
            aClip.SetData(data.ToArray(), 0);
            return aClip;

        }
        catch
        {

            Debug.Log("errror");
            return null;
        }



    }

    /// <summary>
    /// Builds one segment of floor(f_时长 × 22050) samples whose pitch moves from start频率 to end频率
    /// and whose volume moves linearly from start音量 to end音量, then trims it to end just before its
    /// last upward zero crossing. Pitch changes only at upward zero crossings, where the phase
    /// origin restarts, so the waveform stays continuous while the frequency steps once per cycle.
    /// </summary>
    static float[] getDataBy频率(int start频率, int end频率, float start音量, float end音量, float f_时长, ref float f_相位偏移_大循环)
    {
        //总样本点
        int i_sample = Mathf.FloorToInt(f_时长 * myFrequency);
        float vol = start音量;
        float[] array = new float[i_sample];

        float targetFrequency = start频率;
        //相位偏移
        int i_last_phase_offset_index = 0;
        float f_phase_offset = 0;

        // The sine argument 2π·f·(i − last)/i_sample·f_时长 equals 2π·f·t, with t in seconds since
        // the last phase origin, because i_sample/f_时长 is about the sample rate.
        for (int i_index = 0; i_index < i_sample; i_index++)
        {
            //因为一秒钟内有多个波，采用周期平滑的算法，这个周期会变，需要逆推
            //线性过渡音量
            vol = start音量 + i_index * (end音量 - start音量) / (i_sample - 1);
            //逆推式平滑
            array[i_index] = vol * Mathf.Sin((2f * Mathf.PI) * targetFrequency * (i_index - i_last_phase_offset_index) / i_sample * f_时长 + f_phase_offset + f_相位偏移_大循环);
            // At an upward zero crossing the frequency steps to the value interpolated at this
            // index, using integer division: for 311→443 over 6615 samples, index 3000 gives 311 +
            // 3000×132/6614 = 311 + 59 = 370.
            if (i_index > 0 && array[i_index - 1] < 0 && array[i_index] > 0)
            {
                targetFrequency = start频率 + i_index * (end频率 - start频率) / (i_sample - 1);

                i_last_phase_offset_index = i_index;
                //但是不平滑，在转折处异常 如果想之前无相位偏移，则注销这行代码。过渡音会连续
                f_phase_offset = array[i_index] / vol;
                // The carried offset applies only until the first crossing; from here on the phase
                // is rebuilt from this crossing alone.
                f_相位偏移_大循环 = 0;
                //平滑一阶导数连续的算法，在这行之前已经切除了相位，此色添加到array。
                array[i_index] = vol * Mathf.Sin((2f * Mathf.PI) * targetFrequency * (i_index - i_last_phase_offset_index) / i_sample * f_时长 + f_phase_offset + f_相位偏移_大循环);

            }
        }

        //算法2 打补丁，其实切除最后，我是要得到结果值在这个周期里相位值，来弥补由于实验手段产生的误差。
        //两个连续相位差不能大于90，空间会产生一个点 注意：要切换到下个周期的正弦值
        bool f_check = false;
        //切除数组最后为负的结果值
        int i_last = 0;
        // Scans backward past any trailing negative samples and the final positive run, stopping
        // at the negative sample just before the last upward crossing; the segment keeps every
        // index up to that sample.
        for (int i_index = i_sample - 1; i_index > 0; i_index--)
        {
            if (array[i_index] > 0)
            {
                f_check = true;
            }
            if (array[i_index] < 0 && f_check)
            {
                //这个的基本上相当于弥补
                i_last = i_index + 1;
                vol = start音量 + (i_index + 1) * (end音量 - start音量) / (i_sample - 1);
                // The first cut sample, normalised by the volume at its index, becomes the next
                // segment's starting phase, so the next segment resumes where this one's last
                // upward crossing would have been.
                f_相位偏移_大循环 = array[i_index + 1] / vol;
                break;
            }
        }
        // If no such crossing is found, i_last stays 0, the segment comes back empty, and the
        // carried phase is left unchanged.
        float[] CutArray = new float[i_last];
        for (int index = 0; index < i_last; index++)
        {
            CutArray[index] = array[index];
        }
        return CutArray;
    }



    /// <summary>
    /// 保存声音，不兼容Unity自带的调用方法
    /// </summary>
    public static bool SaveWavFile(string filename, AudioClip clip)
    {

        // The extension check ignores case, so "a.WAV" is kept as it is and "a" becomes "a.wav".
        if (!filename.ToLower().EndsWith(".wav"))
        {
            filename += ".wav";
        }
        string PATH = Path.Combine(Application.persistentDataPath, filename);

        // Samples are written first so that the stream length is known when WriteHeader seeks back
        // to fill the reserved bytes; file errors propagate as exceptions, since the method only
        // ever returns true.
        using (FileStream fileStream = CreateEmpty(PATH))
        {
            ConvertAndWrite(fileStream, clip);

            WriteHeader(fileStream, clip);
        }

        return true;
    }

    /// <summary>
    ///创造空文本
    /// </summary>
    /// <param name="filepath"></param>
    /// <returns></returns>
    private static FileStream CreateEmpty(string filepath)
    {
        FileStream fileStream = new FileStream(filepath, FileMode.Create);
        byte emptyByte = new byte();// (byte)0

        // 44 bytes is the size of the canonical PCM WAV header that WriteHeader later overwrites.
        for (int i = 0; i < 44; i++)
        {
            fileStream.WriteByte(emptyByte);
        }

        return fileStream;
    }

    private static void ConvertAndWrite(FileStream fileStream, AudioClip clip)
    {

        // Sized for one channel; the clips built here are all mono.
        float[] samples = new float[clip.samples];// clip获取不到数据 不能称 * clip.channels 

        clip.GetData(samples, 0);

        Int16[] intData = new Int16[samples.Length];
        //converting in 2 float[] steps to Int16[], //then Int16[] to Byte[]

        Byte[] bytesData = new Byte[samples.Length * 2];
        //bytesData array is twice the size of //dataSource array because a float converted in Int16 is 

        //2 bytes.
        int rescaleFactor = 32767;
        //converting to 16bit wav PCM file format

        for (int i = 0; i < samples.Length; i++)
        {
            // Scales to the 16-bit range and truncates toward zero: 0.5 becomes 16383 and −1
            // becomes −32767.
            intData[i] = (short)(samples[i] * rescaleFactor);

            Byte[] byteArr = BitConverter.GetBytes(intData[i]);

            // Each short takes two bytes at offset 2i, in BitConverter's machine byte order.
            byteArr.CopyTo(bytesData, i * 2);

        }

        fileStream.Write(bytesData, 0, bytesData.Length);
    }

    private static void WriteHeader(FileStream fileStream, AudioClip clip)
    {
        int hz = clip.frequency;
        int channels = clip.channels;
        int samples = clip.samples;
        //回到起点
        fileStream.Seek(0, SeekOrigin.Begin);

        Byte[] riff = System.Text.Encoding.UTF8.GetBytes("RIFF");

        fileStream.Write(riff, 0, 4);

        // The RIFF size is the file length minus the 8 bytes of the tag and size field; only the
        // first 4 of the long's 8 bytes are written.
        Byte[] chunkSize = BitConverter.GetBytes(fileStream.Length - 8);

        fileStream.Write(chunkSize, 0, 4);

        Byte[] wave = System.Text.Encoding.UTF8.GetBytes("WAVE");

        fileStream.Write(wave, 0, 4);

        Byte[] fmt = System.Text.Encoding.UTF8.GetBytes("fmt ");

        fileStream.Write(fmt, 0, 4);

        Byte[] subChunk1 = BitConverter.GetBytes(16);

        fileStream.Write(subChunk1, 0, 4);

        UInt16 one = 1;

        Byte[] audioFormat = BitConverter.GetBytes(one);

        fileStream.Write(audioFormat, 0, 2);

        // GetBytes(int) yields four bytes; only the first two are written into the 16-bit channel
        // field.
        Byte[] numChannels = BitConverter.GetBytes(channels);

        fileStream.Write(numChannels, 0, 2);

        Byte[] sampleRate = BitConverter.GetBytes(hz);

        fileStream.Write(sampleRate, 0, 4);

        // For a mono 22050 Hz clip this gives a byte rate of 44100 and a block align of 2.
        Byte[] byteRate = BitConverter.GetBytes(hz * channels * 2); // sampleRate * bytesPerSample*number of channels

        fileStream.Write(byteRate, 0, 4);

        UInt16 blockAlign = (ushort)(channels * 2);

        fileStream.Write(BitConverter.GetBytes(blockAlign), 0, 2);

        UInt16 bps = 16;

        Byte[] bitsPerSample = BitConverter.GetBytes(bps);

        fileStream.Write(bitsPerSample, 0, 2);

        Byte[] datastring = System.Text.Encoding.UTF8.GetBytes("data");

        fileStream.Write(datastring, 0, 4);

        // Data size in bytes: 6615 mono samples give 13230.
        Byte[] subChunk2 = BitConverter.GetBytes(samples * channels * 2);

        fileStream.Write(subChunk2, 0, 4);
    }
}
