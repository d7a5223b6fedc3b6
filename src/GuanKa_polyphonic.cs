/*
 * Runs a chord level in which keys are built with creat_TanQ and the target chord plays at once.
 * Each note plays on its own key's AudioSource. The player's chord is played the same way. Scoring
 * then pairs the two note lists after ordering them and gives graded credit for each pair.
 */
using System;
using UnityEngine;

public class GuanKa_polyphonic : GuanKaBase
{
    string str_试炼音 = string.Empty;
    public override void do_初始化场景()
    {
        MainMgr._guanKaInit.creat_TanQ(_grid_频率);
        do_试听当前关卡声音();
    }

    public override void do_试听当前关卡声音()
    {
        // Nothing plays until the keys exist.
        if (SoundBase._soundlist.Count < 1)
        {
            return;
        }

        mission_调频率和弹琴 mission = (mission_调频率和弹琴)_mission;
        string[] temp = mission.单音频率.Split(',');
        for (int a = 0; a < temp.Length; a++)
        {
            AudioClip clip = common.get_本地声音("piano/" + temp[a]);
            AudioSource source =
                SoundBase._soundlist[a].GetComponentInChildren<AudioSource>();
            source.clip = clip;
            source.Play();
        }
    }

    public override void do_播放玩家调试声音()
    {
        str_试炼音 = string.Empty;
        for (int a = 0; a < SoundBase._soundlist.Count; a++)
        {
            // The labels are also collected as a comma list for scoring.
            str_试炼音 += SoundBase._soundlist[a].GetComponentInChildren<UILabel>().text + ",";
            AudioClip clip = common.get_本地声音("piano/" +
                                                 SoundBase._soundlist[a].GetComponentInChildren<UILabel>()
                                                     .text);
            AudioSource source =
                SoundBase._soundlist[a].GetComponentInChildren<AudioSource>();
            source.clip = clip;
            source.Play();
        }
    }

    public override float do_计算当前关卡分数()
    {
        mission_调频率和弹琴 mission = (mission_调频率和弹琴) _mission;
        float[] array1 = common.do_字符串转小数数组(str_试炼音);
        float[] array2 = common.do_字符串转小数数组(mission.单音频率);
        // Both lists go through common.OrderByInsert before pairing, so notes are matched by
        // position after that step rather than by key.
        common.OrderByInsert(array2);
        common.OrderByInsert(array1);

        float jieshu = 6;
        float score = 100f / mission.单音数量;
        float f_score = 0;

        for (int a = 0; a < array2.Length; a++)
        {
            float offset = (array2[a] - array1[a]);
            if (offset < 0)
            {
                offset = -offset;
            }
            if (offset > jieshu)
            {
                offset = jieshu;
            }
            // Each pair earns 1 minus its gap over 6, and a gap of 6 or more earns nothing. With
            // three notes and gaps 0, 3 and 8, the total is 1.5 × 33.33, about 50.
            f_score += 1 - offset / jieshu;
        }
       
        return f_score * score;
    }

    public override bool do_当前关卡是否通过(float score)
    {
        // Only an exact score of 100 passes.
        return score == 100;
    }
}
