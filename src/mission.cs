/*
 * Describes levels and builds a static table of all of them keyed by level number, created on
 * first access. A mission holds the number, the icon sprite name shown on the level grid, the game
 * type, the demo sound name, a standard string, a distance and the point where the ufo stops. The
 * subclass adds the range and list of tones for the frequency and piano types. The format of the
 * standard and demo strings depends on the game type: number lists, "ok"-tagged clip names,
 * key=value timing specs, or a single word.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 关卡数据
/// </summary>
public class mission
{
    public int 序号;
    public string 图案;
    public enum_游戏类型 游戏类型;
    public string 示范音;
    public string 标准;
    public float 移动距离;//为飞行动画设定的数据
    public Vector3 停留点;
    public mission() { }
    public mission(int 序号1, string 图案1, enum_游戏类型 游戏类型1, string 示范音1, string 标准1, float 移动距离1, Vector3 停留点1)
    {
        序号 = 序号1;
        图案 = 图案1;
        游戏类型 = 游戏类型1;
        示范音 = 示范音1;
        标准 = 标准1;
        移动距离 = 移动距离1;
        停留点 = 停留点1;
    }
}

/// <summary>
/// 关卡数据
/// </summary>
public class mission_调频率和弹琴 : mission
{
    /// <summary>
    /// In every entry of the table, 单音数量 equals the number of comma-separated items in 单音频率, and
    /// each listed number lies between 频率起点 and 频率终点; for example, level 1 lists 4 values (31, 25,
    /// 31, 25) inside 22 to 35.
    /// </summary>
    public int 频率起点;
    public int 频率终点;
    public int 单音数量;
    public int 循环次数;
    public float 单音时长;
    public string 单音频率;
    public bool is钢琴音;
    public mission_调频率和弹琴() { }
    public mission_调频率和弹琴(int 序号1, string 图案1, enum_游戏类型 游戏类型1, string 示范音1, string 标准1, float 移动距离1, Vector3 停留点1, int 频率起点1, int 频率终点1, int 单音数量1, int 循环次数1, float 单音时长1, string 单音频率1, bool is钢琴音1)
        : base(序号1, 图案1, 游戏类型1, 示范音1, 标准1, 移动距离1, 停留点1)
    {
        频率起点 = 频率起点1;
        频率终点 = 频率终点1;
        单音数量 = 单音数量1;
        循环次数 = 循环次数1;
        单音时长 = 单音时长1;
        单音频率 = 单音频率1;
        is钢琴音 = is钢琴音1;
        停留点 = 停留点1;
    }
}



/// <summary>
/// 关卡数据
/// </summary>
public class mission_datas
{
    /// <summary>
    /// Built once on the first read and then returned from the cache; every key equals its entry's
    /// 序号, running from 1 to 21.
    /// </summary>
    public static Dictionary<int, mission> dict
    {
        get
        {
            if (_dict != null)
                return _dict;

            _dict = new Dictionary<int, mission>();
            mission_调频率和弹琴 _mission = new mission_调频率和弹琴(1, "city1", enum_游戏类型.弹琴, string.Empty, string.Empty, 1, new Vector3(-50, 180, 0), 22, 35, 4, 1, 0.7f, "31,25,31,25", false);
            _dict.Add(1, _mission);
            _mission = new mission_调频率和弹琴(2, "city2", enum_游戏类型.调频率, string.Empty, string.Empty, 0, new Vector3(-450, 160, 0), 28, 53, 22, 2, 0.05f, "32,33,34,35,36,38,40,42,44,45,46,46,45,44,42,40,38,36,35,34,33,32", false);
            _dict.Add(2, _mission);
            _mission = new mission_调频率和弹琴(3, "house1", enum_游戏类型.弹琴, string.Empty, string.Empty, 0, new Vector3(-380, 160, 0), 16, 30, 4, 1, 0.6f, "16,20,23,28", true);
            _dict.Add(3, _mission);
            _dict.Add(4, new mission(4, "house1", enum_游戏类型.麦克风唱音符, string.Empty, "16,20,23,28", 0.5f, new Vector3(80, 200, 0)));
            _dict.Add(5, new mission(5, "house2", enum_游戏类型.敲节奏, "JiePai1", "start=1.56,add=1.436916667,end=40", 1, new Vector3(0, 100, 0)));
            _dict.Add(6, new mission(6, "house3", enum_游戏类型.听音排列波形, string.Empty, "boxing1_1,boxing1_2,boxing1_3,boxing1_4,boxing1_5", 1, new Vector3(20, 160, 0)));
            _mission = new mission_调频率和弹琴(7, "night", enum_游戏类型.弹琴, string.Empty, string.Empty, 1, new Vector3(50, 200, 0), 16, 28, 14, 1, 0.3f, "16,16,23,23,25,25,23*2,21,21,20,20,18,18,16*2", true);
            _dict.Add(7, _mission);
            _mission = new mission_调频率和弹琴(8, "park1", enum_游戏类型.调频率, string.Empty, string.Empty, 0.5f, new Vector3(-70, 180, 0), 15, 50, 12, 1, 0.08f, "20,30,40,20,30,40,20,30,40,22,23,24", false);
            _dict.Add(8, _mission);
            _dict.Add(9, new mission(9, "park2", enum_游戏类型.敲节奏, "JiePai2", "start=2.01,add=0.92321153846,end=55", 1, new Vector3(0, 170, 0)));
            _mission = new mission_调频率和弹琴(10, "play1", enum_游戏类型.多音琴, string.Empty, string.Empty, 0.5f, new Vector3(-180, 190, 0), 15, 25, 3, 1, 1.5f, "16,20,23", true);
            _dict.Add(10, _mission);
            _mission = new mission_调频率和弹琴(11, "play2", enum_游戏类型.弹琴, string.Empty, string.Empty, 1, new Vector3(-100, 260, 0), 18, 30, 14, 1, 0.3f, "23,25,23,25,23,25,23*2,23,28,27,25,23,23,20*2", true);
            _dict.Add(11, _mission);
            // For the selection level, GuanKa_select keeps only the names containing "ok", so the
            // answer is the first, third and fifth clips.
            _dict.Add(12, new mission(12, "play3", enum_游戏类型.混合音选单音, "duoxuan10", "duoxuan10_1ok,duoxuan10_2,duoxuan10_3ok,duoxuan10_4,duoxuan10_5ok,duoxuan10_6", 0.5f, new Vector3(-80, 220, 0)));
            _dict.Add(13, new mission(13, "play4", enum_游戏类型.敲节奏, "JiePai3", "start=0.073|1.37|2.178|3.092|3.492,add=4.2454,end=48", 1, new Vector3(-180, 220, 0)));
            _dict.Add(14, new mission(14, "play5", enum_游戏类型.麦克风唱音符, "speed=0.25", "32,30,32,30,32,30,32,35,32,30*2,32*2", 1, new Vector3(-200, 180, 0)));
            _mission = new mission_调频率和弹琴(15, "play6", enum_游戏类型.调频率, string.Empty, string.Empty, 0, new Vector3(-90, 150, 0), 15, 60, 22, 1, 0.03f, "18,19,21,23,26,29,32,36,41,50,58,46,34,22,58,46,34,22,58,46,34,22", false);
            _dict.Add(15, _mission);
            _mission = new mission_调频率和弹琴(16, "play6", enum_游戏类型.调频率, string.Empty, string.Empty, 0, new Vector3(150, 165, 0), 5, 50, 26, 1, 0.02f, "9,26,15,35,23,38,29,38,35,32,37,25,37,18,36,13,33,9,27,8,21,9,16,12,9,7", false);
            _dict.Add(16, _mission);
            _mission = new mission_调频率和弹琴(17, "home1", enum_游戏类型.弹琴, string.Empty, string.Empty, 0.5f, new Vector3(-60, 180, 0), 11, 28, 14, 1, 0.45f, "25*2,27,25,21,20,21,20,21*2,20,16,15,13,15,13", true);
            _dict.Add(17, _mission);
            _mission = new mission_调频率和弹琴(18, "home2", enum_游戏类型.调频率, string.Empty, string.Empty, 1, new Vector3(-200, 200, 0), 15, 55, 13, 1, 0.03f, "50,40,30,50,40,30,50,40,30,50,40,30,20", false);
            _dict.Add(18, _mission);
            _dict.Add(19, new mission(19, "home3", enum_游戏类型.敲节奏, "JiePai4", "points=2.58,5.078,7.568,10.08,12.583,15.05,20.091,21.405,22.573,25.092,26.349,27.576,30.079,31.3,32.594,35.074,36.417,37.582,end=40", 0.5f, new Vector3(-125, 200, 0)));
            _dict.Add(20, new mission(20, "home4", enum_游戏类型.麦克风唱音符, string.Empty, "33,32,28,30,28", 0, new Vector3(-180, 250, 0)));
            // GuanKa_voice does not read this standard string; it checks the recognition reply for
            // its own words.
            _dict.Add(21, new mission(21, "home4", enum_游戏类型.语音识别, "shibie1", "妈妈", 1, new Vector3(225, 170, 0)));

            return _dict;
        }
    }

    /// <summary>
    /// Stays null until dict is first read.
    /// </summary>
    static Dictionary<int, mission> _dict = null;
}
