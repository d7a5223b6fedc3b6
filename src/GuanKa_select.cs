/*
 * Runs a level where the player picks the correct sounds. On wake it keeps the mission's standard
 * entries whose names contain "ok" as the answers. The demo clip comes from the mission's demo
 * sound. When the player's turn is played, the names of the grid icons currently marked selected
 * are gathered, and scoring compares the two comma-joined lists as sets of names.
 */
using UnityEngine;

/// <summary>
/// 选单音
/// 1、先播放示范音频
/// 2、选出正确的选项。
/// </summary>
public class GuanKa_select : GuanKaBase
{
    private string str_试炼音 = string.Empty;//玩家点击的图标
    private string str_标准 = string.Empty;

    void Awake()
    {
        base.Awake();
        do_初始化场景数据();

    }

    public override void do_初始化场景()
    {
        MainMgr._guanKaInit.creat_Icon(_grid_频率);
    }

    public override void do_试听当前关卡声音()
    {
        AudioClip _clip = common.get_本地声音(_mission.示范音);
        common.do_播放声音(_sourceObj, _clip);
    }

    public override void do_播放玩家调试声音()
    {
        str_试炼音 = string.Empty;//重新赋值
        foreach (Transform t in _grid_频率.transform)
        {
            if (t.GetComponent<SelectIcon>()._select.enabled)
                str_试炼音 += t.name + ",";
        }
        
    }

    /// <summary>
    /// Both strings end with a comma, so each split has a trailing empty item that is included in
    /// the length check. Example: standard "a_ok,c_ok," and picks "c_ok,a_ok," both split into 3
    /// items, each standard item is found once, the count reaches 3 and the score is 100. Order
    /// does not matter, but any missing or extra pick gives 0.
    /// </summary>
    public override float do_计算当前关卡分数()
    {
        Debug.Log(str_试炼音 + "*************" + str_标准);
        string[] _试炼_temp = str_试炼音.Split(',');
        string[] _标准_temp = str_标准.Split(',');
        if (_试炼_temp.Length == _标准_temp.Length)//音频数量要相等
        {
            int _n_count = 0;
            for (int i = 0; i < _标准_temp.Length; i++)
            {
                for (int j = 0; j < _试炼_temp.Length; j++)
                {
                    if (_试炼_temp[j] == _标准_temp[i])
                        _n_count++;
                }
            }

            if (_n_count == _标准_temp.Length)
                return 100;
        }

        return 0;

    }

    public override bool do_当前关卡是否通过(float score)
    {
        return score >= 100;
    }

    void do_初始化场景数据()
    {
        string[] _temp = _mission.标准.Split(',');
        for (int i = 0; i < _temp.Length; i++)
        {
            if (_temp[i].Contains("ok"))
                str_标准 += _temp[i] + ",";
        }
    }
}
