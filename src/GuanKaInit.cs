/*
 * Builds the interactive pieces of a level inside a grid object and lays them out. Each creat_
 * method instantiates one kind of element through MainMgr._soundBase or common. Most of them also
 * record the new objects in the shared static SoundBase._soundlist, which the level classes read
 * back in creation order. do_排序 runs after the children exist and spreads them evenly across the
 * grid width. It can also rename them by index and feed their positions into a LineRenderer.
 */
using System;
using DG.Tweening;
using UnityEngine;

public class GuanKaInit: MonoBehaviour
{
    /// <summary>
    /// 创建调频率和弹琴
    /// </summary>
    public void creat_TanQ(GameObject grid)
    {
        // The shared list is emptied first so that it holds only this grid's keys, indexed in the
        // same order as the layout.
        SoundBase._soundlist.Clear();

        mission_调频率和弹琴 item = (mission_调频率和弹琴) MainMgr.mission;
        for (int a = 0; a < item.单音数量; a++)
        {
            GameObject go=null;
            // Piano keys also get their own AudioSource, which the chord level uses to play each
            // key's note separately.
            if (item.is钢琴音 || item.游戏类型== enum_游戏类型.多音琴 )
            {
                go = MainMgr._soundBase.pianoAdd(grid.transform, "钢琴");
                go.AddComponent<AudioSource>();
            }
            else
            {
                go = MainMgr._soundBase.pianoAdd(grid.transform, string.Empty);
            }
            SoundBase._soundlist.Add(go);
        }

        SoundBase.set_Rate(item.频率起点, item.频率终点); //设定类型.内部自动计算频率值
        do_排序(grid);//在把元素都添加进去后,在进行排序
    }

    /// <summary>
    /// 创建调频率
    /// </summary>
    public void creat_PinLv(GameObject grid)
    {
        SoundBase._soundlist.Clear();
        int count = ((mission_调频率和弹琴) MainMgr.mission).单音数量;
        for (int a = 0; a < count; a++)
        {
            GameObject go = MainMgr._soundBase.lineAdd(grid.transform);
            SoundBase._soundlist.Add(go);
        }

        MainMgr._soundBase.creat_Line();//创建width后在创建Line,不然Line不正确
        // Passing the line makes each child's final position a vertex of it, so the line needs one
        // vertex per child.
        do_排序(grid, true, SoundBase.line);//在把元素都添加进去后,在进行排序
        SoundBase.line.transform.parent = grid.transform;
        SoundBase.line.transform.localPosition = Vector3.zero;
    }

    /// <summary>
    /// 创建字符串选择
    /// </summary>
    public void creat_Icon(GameObject grid)
    {
        string[] iconlist = MainMgr.mission.标准.Split(',');
        RandomHelper r = new RandomHelper();
        // The array goes to GetRandomArray before any letters are assigned, so any in-place
        // reordering there decides which entry gets which letter.
        r.GetRandomArray(iconlist);
        char letter = 'A';

        for (int a = 0; a < iconlist.Length; a++)
        {
            GameObject go = MainMgr._soundBase.IconAdd(grid.transform);
            go.GetComponent<SelectIcon>().do_初始化数据(iconlist[a], letter.ToString());
            // Letters advance by character code, A, B, C and so on, one per entry.
            letter++;
        }

        // The icons keep their own names here, because isNameOrder is false.
        do_排序(grid, false);
    }

    /// <summary>
    /// 创建图片
    /// </summary>
    public void creat_Img(GameObject grid)
    {
        SoundBase._soundlist.Clear();
        string[] iconlist = MainMgr.mission.标准.Split(',');

        for (int a = 0; a < iconlist.Length; a++)
        {
            GameObject go =
                common.get_创建预制体("prefab/ToneObject/GuanKaImg", grid.transform);
            go.GetComponent<UITexture>().mainTexture =
                common.get_本地图片("GuanKaImg/" + iconlist[a]);
            // Each tile is named after its 标准 entry, so the player's arrangement can later be read
            // back from the tile names.
            go.name = iconlist[a];
            SoundBase._soundlist.Add(go);
        }
    }

    /// <summary>
    /// 对grid内容排序(float滑块他前后两端对应的频率)
    /// </summary>
    public void do_排序(GameObject go,
        bool isNameOrder = true,
        LineRenderer line = null)
    {
        float width = go.GetComponent<UIWidget>().width; //调频器的总宽度
        int count = go.transform.childCount; //grid
        int i = 0;

        //对音频从左到右升序排列
        if (count == 1)
        {
            Transform g = go.transform.GetChild(0);
            if (isNameOrder)
            {
                g.name = i.ToString();
            }

            g.localPosition = Vector3.zero;

            if (line != null)
            {
                line.SetPosition(i, g.localPosition);
            }
        }
        else
        {
            foreach (Transform g in go.transform)
            {
                if (isNameOrder)
                {
                    // Children are renamed "0", "1" and so on in hierarchy order, so a name gives
                    // the child's index.
                    g.name = i.ToString();
                }

                // Children run from -width/2 to +width/2 in equal steps. With width 400 and 5
                // children the step is 100, giving x = -200, -100, 0, 100, 200. With no children
                // the loop body never runs.
                g.localPosition = new Vector3(-width / 2 + (width / (count - 1)) * i, 0, 0);
                if (line != null)
                {
                    line.SetPosition(i, g.localPosition);
                }

                i++;
            }
        }
    }
}
