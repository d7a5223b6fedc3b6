/*
 * Runs an ordering level. The 标准 entries become image tiles in a vertical grid, and the demo plays
 * each entry's sound one second apart. The player's arrangement is read back from the tile
 * heights. Each slot that differs from 标准 costs 20 points, and only a full 100 passes.
 */
using System;
using UnityEngine;

public class GuanKa_order : GuanKaBase
{
    string[] str_标准音;
    string[] str_试炼音;
    private string s_排列 = string.Empty;

    private void Awake()
    {
        base.Awake();
        _grid_频率 = _trans.Find("object/Scroll View/Grid").gameObject;
    }

    public override void do_初始化场景()
    {
        MainMgr._guanKaInit.creat_Img( _grid_频率);

        _grid_频率.GetComponent<UIGrid>().sorting = UIGrid.Sorting.Vertical;
        _grid_频率.GetComponent<UIGrid>().repositionNow = true;
    }

    public override void do_试听当前关卡声音()
    {
        // str_标准音 is filled only here, so scoring needs this demo to have run first.
        str_标准音 = _mission.标准.Split(',');
        AudioClip[] c_audio = new AudioClip[str_标准音.Length];
        float[] time = new float[str_标准音.Length];
        for (int a = 0; a < str_标准音.Length; a++)
        {
            c_audio[a] = common.get_本地声音(str_标准音[a]);
            time[a] = 1f;
        }
        coroutine = StartCoroutine(common.do_协程播放声音(c_audio, time, _sourceObj));

    }

    public override void do_播放玩家调试声音()
    {
        str_试炼音 = new string[_grid_频率.transform.childCount];
        s_排列 = string.Empty;

        // A tile's slot is its y divided by the cell height, truncated and made positive. With
        // cellHeight 100, y = -200 gives slot 2. Tiles in the same slot overwrite each other.
        foreach (Transform item in _grid_频率.transform)
        {
            //求排序的值
            int a=(int)(item.localPosition.y / _grid_频率.GetComponent<UIGrid>().cellHeight);
            if (a < 0)
            {
                a = -a;
            }

            str_试炼音[a] = item.name;
        }

        for (int a = 0; a < str_试炼音.Length; a++)
        {
            s_排列 += str_试炼音[a] + ",";
        }
        s_排列 = common.DelLastComma(s_排列);
    }

    public override float do_计算当前关卡分数()
    {
        float score = 1;
        float fenzhi = 0;
        for (int a = 0; a < str_标准音.Length; a++)
        {
            if (str_试炼音[a] != str_标准音[a])
            {
                // Every mismatched slot costs 20, so five entries with two wrong score 60.
                fenzhi += 20 * score;
            }
        }
        return 100 - fenzhi;
    }

    public override bool do_当前关卡是否通过(float score)
    {
        return score >= 100;
    }

    private void do_初始化场景数据()
    { }
}
