/*
 * Runs a singing level in which the player holds the ship button to record through the default
 * microphone. The recording is scored against the pitches in the mission's 标准 string. Each call of
 * do_试听当前关卡声音 switches between playing piano samples and a synthesized tone sequence, and also
 * wires the press handler. Releasing the button stops the recording, plays it back, saves it and
 * raises do_玩家调试声音结束事件; scoring then reads the stored clip.
 */
using System;
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class GuanKa_mic : GuanKaBase
{
    private Timer _timer_计时器;
    AudioClip clip;
    UILabel _lab;
    private float f_过关分数 = 70f;

    private void Awake()
    {
        base.Awake();
        // Measures how long the button is held, so that recordings shorter than 1 second can be
        // rejected.
        _timer_计时器 = new Timer(30f);
        _lab = _btn_飞船.GetComponentInChildren<UILabel>();
    }

    private void Update()
    {
        base.Update();
        _timer_计时器.UpdateTimer(Time.deltaTime);
    }

    /// <summary>
    /// Flips on every demo call, so successive listens alternate between the two playback modes.
    /// </summary>
    bool _is播放钢琴音 = true;
    AudioClip[] c_audio;
    float[] time;

    public override void do_试听当前关卡声音()
    {
        UIEventListener.Get(_btn_飞船).onPress = onPress_录音;

        float add = 0.5f;
        // A 示范音 value such as "x=0.8" sets the base note length to the number after '='. The
        // string must contain an '=' for index 1 to exist.
        if (_mission.示范音 != string.Empty)
        {
            add = common.get_float(_mission.示范音.Split('=')[1]);
        }

        if (_is播放钢琴音)
        {
            _is播放钢琴音 = false;
            string[] str_sound = _mission.标准.Split(',');
            c_audio = new AudioClip[str_sound.Length];
            time = new float[str_sound.Length];
            for (int a = 0; a < c_audio.Length; a++)
            {
                // An entry "note*k" plays the sample for k times the base length. With "5*2,3" and
                // a base of 0.5, the times are 1.0 and 0.5.
                string[] item = str_sound[a].Split('*');
                c_audio[a] = common.get_本地声音("piano/" + item[0]);
                if (item.Length > 1)
                {
                    time[a] = add * common.get_float(item[1]);
                }
                else
                {
                    time[a] = add;
                }
            }
            coroutine = StartCoroutine(common.do_协程播放声音(c_audio, time, _sourceObj));
        }
        else
        {
            _is播放钢琴音 = true;
            string t1 = string.Empty;
            string[] array = _mission.标准.Split(',');

            for (int a = 0; a < array.Length; a++)
            {
                // In this mode "note*k" instead repeats the note k times, so "5*2,3" becomes
                // "5,5,3," for the synthesizer.
                if (array[a].Contains("*"))
                {
                    int counts = common.get_int(array[a].Split('*')[1]);
                    for (int a1 = 0; a1 < counts; a1++)
                    {
                        t1 = t1 + array[a].Split('*')[0] + "," ;
                    }
                }
                else
                {
                    t1 = t1 + array[a] + "," ;
                }
            }
            AudioClip clip1 =MakeSound.getClip_弹琴(SoundBase.do_音调转频率(common.do_字符串转整型数组(t1)), null, add, 1);
            common.do_播放声音(_sourceObj, clip1);
        }
    }

    public override float do_计算当前关卡分数()
    {
        string t1 = string.Empty;
        string[] array = MainMgr.mission.标准.Split(',');

        // This uses the same expansion as the synthesized demo, so the target pitch list matches
        // what the player heard in that mode.
        for (int a = 0; a < array.Length; a++)
        {
            if (array[a].Contains("*"))
            {
                int counts = common.get_int(array[a].Split('*')[1]);
                for (int a1 = 0; a1 < counts; a1++)
                {
                    t1 = t1 + array[a].Split('*')[0] + ",";
                }
            }
            else
            {
                t1 =t1+ array[a] + ",";
            }
        }
        int[] intarray = common.do_字符串转整型数组(t1);
        intarray = SoundBase.do_音调转频率(intarray);
        int frequency = clip.frequency;
        float[] beContrastSample = new float[clip.samples];
        clip.GetData(beContrastSample, 0);
        // Silence is trimmed before the comparison, so quiet time before singing does not count as
        // error.
        beContrastSample = CompareSound.get_截断空白音后的录音(beContrastSample);
        float a0_整体 = CompareSound.get_获取录音误差百分比(beContrastSample, intarray, frequency);

        // Each target frequency is halved with integer division, so 440 becomes 220, an octave
        // lower. The better of the two matches is kept.
        int[] intarray_noise = new int[intarray.Length];
        for (int a = 0; a < intarray.Length; a++)
        {
            intarray_noise[a] = intarray[a] / 2;
        }
        float a1_噪音 = CompareSound.get_获取录音误差百分比(beContrastSample, intarray_noise, frequency);
        float a2 = a0_整体 < a1_噪音 ? a0_整体 : a1_噪音;
        // An error above 100 percent gives a score of zero. Otherwise the score is 100 minus the
        // truncated error, so an error of 23.7 gives 77.
        if (a2 > 100)
        {
            return 0;
        }

        return 100 - (int)a2;
    }

    public override bool do_当前关卡是否通过(float score)
    {
        // The pass mark relaxes as the level timer grows: 80 up to 60, 70 between 60 and 120, and
        // 60 from 120 on.
        if (_time_计时器._currentTime <= 60)
        {
            return score >= 80;
        }
        else if(_time_计时器._currentTime >60
            && _time_计时器._currentTime < 120)
        {
            return score >= 70;
        }
        else
        {
            return score >= 60;
        }
    }

    void onPress_录音(GameObject go, bool isPress)
    {
        if (isPress)
        {
            StartRecord();
            // The label is moved to the world origin so the status text shows over the scene.
            _lab.transform.position = Vector3.zero;
            _lab.text = "录音中...";
        }
        else
        {
            StopRecord();
        }
    }

    private void StartRecord()
    {
        _timer_计时器.ReStartTimer();
        // Any recording still running on the default device, such as one left by a too-short
        // press, is ended before a fresh one starts.
        Microphone.End(null);
        // Records one non-looping 20-second clip at 22050 Hz, so a longer press is cut at 20
        // seconds.
        clip = Microphone.Start(null, false, 20, 22050);
    }

    private void StopRecord()
    {
        if (Microphone.IsRecording(null))
        {
            _timer_计时器.StopTimer();
            // A press under 1 second is rejected and the microphone is left running. The label
            // then floats up 200 units over 2 seconds.
            if (_timer_计时器._currentTime < 1)
            {
                _lab.text = "时间太短,不足1秒";
                _lab.transform.position = Vector3.zero;
                _lab.transform.DOLocalMoveY(200f, 2f);
                return;
            }
            // The device is stopped before the clip is played back, saved and handed to scoring.
            Microphone.End(null);
            common.do_播放声音(_sourceObj, clip);
            _lab.text = string.Empty;
            MakeSound.SaveWavFile("test222.wav", clip);
            do_玩家调试声音结束事件();
        }
    }

    private IEnumerator do_场景特效(AudioClip[] c_audio, float[] time)
    {
        // Spawns rising note sprites in time with the clips, but only when the mission 序号 is 4.
        if (MainMgr.mission.序号 == 4)
        {
            for (int a = 0; a < c_audio.Length; a++)
            {
                if (c_audio[a] == null)
                {
                    continue;
                }

                if (a == 0)
                {
                    yield return new WaitForSeconds(time[a]);
                }

                GameObject go = Instantiate(Resources.Load("prefab/yinfu")) as GameObject;
                go.transform.parent = _btn_试音.transform;
                go.transform.localPosition = new Vector3(-50, 150, 0);
                go.transform.localScale = Vector3.zero;
                go.transform.DOLocalMoveY(go.transform.localPosition.y + 200, 2);
                go.transform.DOScale(Vector3.one, 2);
                go.GetComponent<UISprite>().spriteName = "音符" + common.get_rnd_含前后值(1, 10);

                Destroy(go, 2f);
                yield return new WaitForSeconds(time[a]);
            }
        }
        yield return new WaitForSeconds(1);
    }
}
