/*
 * Runs a key-tuning level in which creat_TanQ builds the keys. The demo plays the mission's 单音频率
 * either as a synthesized tone sequence or as piano samples. The player's key labels are gathered,
 * played back and stored as numbers. Scoring compares those numbers note by note with the target
 * and gives partial credit for near misses.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class GuanKa_paino : GuanKaBase
{
    private float f_过关分数 = 100f;
    int[] i_试炼音;
    int[] i_标准音;

    public override void do_初始化场景()
    {
        MainMgr._guanKaInit.creat_TanQ(_grid_频率);
    }

    public override void do_试听当前关卡声音()
    {
        mission_调频率和弹琴 mission = (mission_调频率和弹琴)_mission;
        // The target notes are stored only here, so the demo must run before scoring.
        i_标准音 = common.do_字符串包含星号转整型数组(mission.单音频率);

        if (mission.is钢琴音==false)
        {
            AudioClip clip =MakeSound.getClip_弹琴(SoundBase.do_音调转频率(common.do_字符串转整型数组(mission.单音频率)), null, mission.单音时长, mission.循环次数);
            common.do_播放声音(_sourceObj, clip);
        }
        else
        {
            AudioClip[] array = common.get_关卡试音(mission.单音频率);
            float[] times = common.get_关卡试音时间(mission);
            coroutine = StartCoroutine(common.do_协程播放声音(array, times, _sourceObj));
            // The note effects start only if the source is not already playing at this moment. The
            // effect coroutine itself acts only on mission 序号 3.
            if (!_sourceObj.isPlaying)
            {
                coroutineTX = StartCoroutine(do_场景特效(array, times));
            }
        }
    }

    public override void do_播放玩家调试声音()
    {
        string t1=string.Empty;
        for (int a = 0; a < SoundBase._soundlist.Count; a++)
        {
            // Keys are read in SoundBase._soundlist order, which matches their left-to-right
            // layout.
            t1 = t1 + SoundBase._soundlist[a].GetComponentInChildren<UILabel>().text + ",";
        }
        mission_调频率和弹琴 mission = (mission_调频率和弹琴) _mission;
        if (mission.is钢琴音 == false)
        {
            AudioClip clip =
            MakeSound.getClip_弹琴(SoundBase.do_音调转频率(common.do_字符串转整型数组(t1)),
                null, mission.单音时长,
                mission.循环次数);
            // The player's attempt plays through _sourceBtn, kept apart from the demo's
            // _sourceObj.
            common.do_播放声音(_sourceBtn, clip);
        }
        else
        {
            AudioClip[] array = common.get_关卡试音(t1);
            float[] times = common.get_关卡试音时间(mission);
            coroutine = StartCoroutine(common.do_协程播放声音(array, times, _sourceBtn));
        }
        Debug.Log(t1 + "**********" + mission.单音频率);
        i_试炼音 = common.do_字符串转整型数组(t1);
    }

    public override float do_计算当前关卡分数()
    {
        int miu = 2;
        // Each note is worth an equal share, for example 25 points when there are four notes.
        float fen = 100f / i_标准音.Length;

        if (i_试炼音.Length != i_标准音.Length)
        {
            return 0;
        }

        float totalScore = 0;
        for (int a = 0; a < i_标准音.Length; a++)
        {
            // A key left at 0 earns nothing.
            if (i_试炼音[a] == 0)
            {
                continue;
            }

            int offset = i_标准音[a] - i_试炼音[a];
            if (offset < 0)
            {
                offset = -offset;
            }

            if (offset > miu)
            {
                continue;
            }

            // Credit falls linearly with distance: an exact note earns the full share, one step
            // off earns half, and two or more earns nothing. With four notes at offsets 0, 1, 0
            // and 3, the total is 25 + 12.5 + 25 + 0 = 62.5.
            totalScore += (fen * (miu - offset)) / miu;
        }
        return totalScore;
    }

    public override bool do_当前关卡是否通过(float score)
    {
        // The pass mark is 100 up to 60, 90 below 120, and 80 after that.
        if (_time_计时器._currentTime <= 60)
        {
            return score >= 100;
        }
        else if (_time_计时器._currentTime > 60
            && _time_计时器._currentTime < 120)
        {
            return score >= 90;
        }
        else
        {
            return score >= 80;
        }
    }

    private IEnumerator do_场景特效(AudioClip[] c_audio, float[] time)
    {
        if (MainMgr.mission.序号 == 3)
        {
            for (int a = 0; a < c_audio.Length; a++)
            {
                if (c_audio[a] == null)
                {
                    continue;
                }

                // The first sprite waits for the first clip's time, and each later sprite follows
                // the previous clip's time.
                if (a == 0)
                {
                    yield return new WaitForSeconds(time[a]);
                }

                GameObject go = Instantiate(Resources.Load("prefab/yinfu")) as GameObject;
                go.transform.parent = _btn_试音.transform;
                go.transform.localPosition = common.get_随机位置(-200, 200, 0, 50);
                go.transform.localScale = Vector3.one;
                go.transform.DOLocalMoveY(go.transform.localPosition.y + 200, 2);
                go.GetComponent<UISprite>().spriteName = "音符" + common.get_rnd_含前后值(1, 10);
                Destroy(go, 2f);
                yield return new WaitForSeconds(time[a]);
            }
        }
        yield return new WaitForSeconds(1);
    }
}
