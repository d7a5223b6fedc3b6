/*
 * Plays a smoothed tone for the mission's notes and another tone built from the player's key
 * labels, then scores how close each player note is to its reference note. Listening stores the
 * reference array and playing the attempt stores the player array, so both must run before
 * scoring. The pass mark drops as the timer grows.
 */
using UnityEngine;

public class GuanKa_rate : GuanKaBase
{
    int[] i_试炼音;
    int[] i_标准音;

    public override void do_初始化场景()
    {
        MainMgr._guanKaInit.creat_PinLv( _grid_频率);
    }

    public override void do_试听当前关卡声音()
    {
        mission_调频率和弹琴 mission = (mission_调频率和弹琴)_mission;
        // Scoring reads this array, so listening must come before do_计算当前关卡分数.
        i_标准音 = common.do_字符串转整型数组(mission.单音频率);

        AudioClip clip =MakeSound.getClip_平滑音(SoundBase.do_音调转频率(common.do_字符串转整型数组(mission.单音频率)), null, mission.单音时长, mission.循环次数);
        common.do_播放声音(_sourceObj, clip);
    }

    public override void do_播放玩家调试声音()
    {
        string t1 = string.Empty;
        for (int a = 0; a < SoundBase._soundlist.Count; a++)
        {
            // Key labels are joined in list order with a trailing comma, so note a is compared
            // with reference note a.
            t1 = t1 + SoundBase._soundlist[a].GetComponentInChildren<UILabel>().text + ",";
        }

        mission_调频率和弹琴 mission = (mission_调频率和弹琴)_mission;
        AudioClip clip = MakeSound.getClip_平滑音(
            SoundBase.do_音调转频率(common.do_字符串转整型数组(t1)), null,
            mission.单音时长, mission.循环次数);
        common.do_播放声音(_sourceBtn, clip);
        i_试炼音 = common.do_字符串转整型数组(t1);
    }

    /// <summary>
    /// 计算当前关卡分数
    /// </summary>
    public override float do_计算当前关卡分数()
    {
        int miu = 5;
        // fen is 5 times the note count; e.g. 4 notes gives 20.
        float fen = miu * i_标准音.Length;

        if (i_试炼音.Length != i_标准音.Length)
        {
            return 0;
        }

        float totalScore = 0;
        for (int a = 0; a < i_标准音.Length; a++)
        {
            // A zero label counts as unset and earns nothing, though it still counts toward the
            // divisor.
            if (i_试炼音[a] == 0)
            {
                continue;
            }

            int offset = i_标准音[a] - i_试炼音[a];
            if (offset < 0)
            {
                offset = -offset;
            }
            // Differences above 5 also earn nothing; e.g. off by 5 with fen 20 still gives 7.5.
            if (offset > miu)
            {
                continue;
            }

            // A note within 5 earns up to 10 points less its difference divided by fen; e.g. off
            // by 2 with fen 20 gives 9.
            totalScore += (1 - offset / fen) * 10;
        }
        // Scaled so that every note exact gives 100.
        return totalScore * 100 / (i_标准音.Length * 10);
    }

    public override bool do_当前关卡是否通过(float score)
    {
        // Pass marks: 90 up to 60, 80 below 120, 70 after that.
        if (_time_计时器._currentTime <= 60)
        {
            return score >= 90;
        }
        else if (_time_计时器._currentTime > 60
            && _time_计时器._currentTime < 120)
        {
            return score >= 80;
        }
        else
        {
            return score >= 70;
        }
    }
}
