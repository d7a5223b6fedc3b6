/*
 * Runs a rhythm-tapping level. The 标准 string becomes a list of beat times, and the demo clip plays
 * on _sourceObj. Each frame, Update compares the clip's playback time with those beats. It flashes
 * a cue, gives up on beats that passed unhit, and starts scoring once every beat is done. Taps on
 * the ship button are scored by timing error against the next pending beat. The slider shows
 * points earned over points possible so far, and that ratio becomes the level score.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class GuanKa_rhythm : GuanKaBase
{
    private float start_Time;
    private float add_Time;
    private float end_Time;
    
    string s_标准音;
    float[] f_标准音;
    float[] f_试炼音;
    int num;//当前是第几位元素
    /// <summary>
    /// Timing error of the last tap, in seconds.
    /// </summary>
    float wucha;

    /// <summary>
    /// A tap counts only within this many seconds of the pending beat. A beat left unhit this long
    /// after its time is skipped.
    /// </summary>
    private float f_允许误差 = 0.4f;
    //每次给10分
    int score;
    /// <summary>
    /// The most points one beat can give. It is also the per-beat divisor in the slider ratio.
    /// </summary>
    private float f_score = 10;
    private float f_过关分数 = 60f;

    //当游戏状态为评分时锁住
    bool _is评分;
    UISprite _score_redGreen;
    //评分可视化3个级别:红.橙.绿

    Sprite sprite_飞船;
    Sprite sprite_吃惊;
    //飞船的两个贴图

    int i_当前节奏点;

    UISlider _slider;
    UISprite _point;

    private Coroutine coroutine_特效;

    private void Awake()
    {
        base.Awake();
        _slider = transform.Find("object/Slider").GetComponent<UISlider>();
        // Beat data is parsed in Awake, after base.Awake, so Update can index f_标准音 from the first
        // frame.
        do_初始化场景数据();
        _point = _btn_试音.transform.Find("point").GetComponent<UISprite>();
        _point.enabled = false;
        _score_redGreen = _slider.GetComponent<UISprite>();
        sprite_飞船 = _btn_飞船.GetComponentInChildren<SpriteRenderer>().sprite;
        sprite_吃惊 = Resources.Load("Image/ufoTX/光之子吃惊", typeof(Sprite)) as Sprite;
    }

    private void Update()
    {
        base.Update();
        // Note effects run only while the demo source plays. Otherwise the coroutine is stopped
        // and cleared, so it can start again on the next listen.
        if (_sourceObj.isPlaying)
        {
            if (coroutine_特效 == null)
            {
                coroutine_特效 = StartCoroutine(do_场景特效());
            }
        }
        else
        {
            if (coroutine_特效 != null)
            {
                StopCoroutine(coroutine_特效);
                coroutine_特效 = null;
            }
        }

        // The cue shows while playback is within 0.1 seconds after the beat at i_当前节奏点. This index
        // advances separately from num.
        if (i_当前节奏点 < f_标准音.Length &&
            _sourceObj.time - f_标准音[i_当前节奏点] >= 0f
            && _sourceObj.time - f_标准音[i_当前节奏点] < 0.1)
        {
            _btn_飞船.GetComponentInChildren<SpriteRenderer>().sprite = sprite_吃惊;
            _point.enabled = true;
        }
        // The cue is cleared from 0.1 s after the beat, then the next beat is cued.
        if (i_当前节奏点 < f_标准音.Length &&
            _sourceObj.time - f_标准音[i_当前节奏点] >= 0.1)
        {
            _btn_飞船.GetComponentInChildren<SpriteRenderer>().sprite = sprite_飞船;
            _point.enabled = false;
            i_当前节奏点++;
        }

        // A beat more than 0.4 seconds past without a hit is skipped and counts as zero. For
        // example, 18 points when num reaches 3 gives 18 / 30 = 0.6.
        if (num < f_标准音.Length && _sourceObj.time - f_标准音[num] > f_允许误差)
        {
            num++;
            _slider.value = score / (num * f_score);
        }

        //试听完毕
        if (num >= f_标准音.Length && en_游戏状态 == enum_游戏状态.等待用户点击试听 && _is评分 == false)
        {
            // The flag stops the end event from firing again in later frames.
            _is评分 = true;
            en_游戏状态 = enum_游戏状态.评分;
            do_玩家调试声音结束事件();
        }
    }

    public override void do_试听当前关卡声音()
    {
        // Playing the demo also resets tap progress and registers the tap handler again.
        AudioClip clip = common.get_本地声音(_mission.示范音);
        common.do_播放声音(_sourceObj, clip);
        do_试听声音后事件();
    }

    //当前得分等于当前的滑块得分,乘以100
    public override float do_计算当前关卡分数()
    {
        return _slider.value * 100;
    }

    public override bool do_当前关卡是否通过(float score)
    {
        // The pass mark is 70 up to 60, 60 below 120, and 50 after that.
        if (_time_计时器._currentTime <= 60)
        {
            return score >= 70;
        }
        else if (_time_计时器._currentTime > 60
            && _time_计时器._currentTime < 120)
        {
            return score >= 60;
        }
        else
        {
            return score >= 50;
        }
    }

    private void do_初始化场景数据()
    {
        string[] strmission = _mission.标准.Split(',');
        // With a "start" entry the format is fixed: add must be the second entry and end the
        // third.
        if (strmission[0].Contains("start"))
        {
            //start=0.25|5|10|15,add=0.5,end=20
            add_Time = common.get_float(strmission[1].Split('=')[1]);
            end_Time = common.get_float(strmission[2].Split('=')[1]);

            if (strmission[0].Contains("|"))
            {
                //多个起点
                string[] array = strmission[0].Split('=')[1].Split('|');
                for (int a = 0; a < array.Length; a++)
                {
                    start_Time = common.get_float(array[a]);
                    // Each start point steps by add while below end. Start 0.25, add 0.5 and end 2
                    // give 0.25, 0.75, 1.25, 1.75.
                    for (float b = start_Time; b < end_Time; b += add_Time)
                    {
                        s_标准音 += b + ",";
                    }
                }
            }
            else
            {
                start_Time = common.get_float(strmission[0].Split('=')[1]);
                for (float b = start_Time; b < end_Time; b += add_Time)
                {
                    s_标准音 += b + ",";
                }
            }
        }
        else
        {
            // Without a "start" entry, both "points=" entries and plain entries are beat times,
            // while "end=" only sets end_Time.
            for (int a = 0; a < strmission.Length; a++)
            {
                if (strmission[a].Contains("points"))
                {
                    s_标准音 += strmission[a].Split('=')[1] + ",";
                }
                else if (strmission[a].Contains("end"))
                {
                    end_Time = common.get_float(strmission[a].Split('=')[1]);
                }
                else
                {
                    s_标准音 += strmission[a] + ",";
                }
            }
        }
        f_标准音 = common.do_字符串转小数数组(s_标准音);
        f_试炼音 = new float[f_标准音.Length];

        // The beats pass through common.OrderByInsert before use, since several start points
        // append their runs one after another, and num and i_当前节奏点 step through the list in index
        // order.
        common.OrderByInsert(f_标准音);
        
    }


    private void do_试听声音后事件()
    {
        _is评分 = false;
        en_游戏状态 = enum_游戏状态.等待用户点击试听;
        num = 0;
        score = 0;
        i_当前节奏点 = 0;
        _slider.gameObject.SetActive(true);

        // Slider sprite: a timer at 10 seconds or less selects "红绿3". Later listens step it to
        // "红绿2" and then "红绿1", where it stays.
        if (_time_计时器._currentTime <= 10f)
        {
            _score_redGreen.spriteName = "红绿3";
        }
        else if (_score_redGreen.spriteName == "红绿3")
        {
            _score_redGreen.spriteName = "红绿2";
        }
        else if (_score_redGreen.spriteName == "红绿2")
        {
            _score_redGreen.spriteName = "红绿1";
        }

        // Assigning onClick replaces the earlier handler, so repeated listens do not stack
        // handlers.
        UIEventListener.Get(_btn_飞船).onClick = onclick_敲打节奏点;
    }

    private void onclick_敲打节奏点(GameObject btn)
    {
        //当已打完节奏谱
        if (num >= f_标准音.Length || !_sourceObj.isPlaying)
        {
            return;
        }

        //换贴图
        _btn_飞船.GetComponentInChildren<SpriteRenderer>().sprite = sprite_飞船;
        _point.enabled = false;

        // On mission 序号 9 the button jumps to a random spot after every tap.
        if (_mission.序号 == 9)
        {
            btn.transform.localPosition = do_随机生成位置();
        }

        //点中
        float current_Time = _sourceObj.time;
        // Only the pending beat at num is compared. A tap near a later beat gains nothing until
        // the earlier beats are hit or skipped.
        wucha = f_标准音[num] - current_Time;
        if (wucha < 0)
        {
            wucha = -wucha;
        }
        if (wucha < f_允许误差)
        {
            // Points are the unused share of the window, truncated, plus one, then capped at 10.
            // An error of 0.1 gives 7.5, truncated to 7, plus one makes 8. A perfect tap gives 10,
            // and an error of 0.39 gives 1.
            int fenshu = (int)((1 - wucha / f_允许误差) * f_score);
            fenshu++;
            if (fenshu > 10)
            {
                fenshu = 10;
            }
            creat_Score(fenshu);
            score += fenshu;
            // A tap outside the window leaves num and score unchanged.
            num += 1;
        }

        //评分
        if (num == 0)
        {
            _slider.value = 0;
        }
        else
        {
            _slider.value = score / (num * f_score);
        }
    }

    public void creat_Score(int fenshu)
    {
        GameObject item = Instantiate(Resources.Load("prefab/Num")) as GameObject;
        item.transform.parent = _btn_飞船.transform;
        item.transform.localScale = Vector3.one;
      
        item.transform.localPosition = new Vector3(200, -100, 0);
        UISprite num = item.GetComponent<UISprite>();
        // The face sprite follows the points: one for 9 to 10, one for 7 to 8, and one for below
        // 7.
        if (fenshu >= 9 && fenshu <= 10)
        {
            num.spriteName = "大笑";
        }
        if (fenshu >= 7 && fenshu <= 8)
        {
            num.spriteName = "微笑";
        }
        if (fenshu < 7)
        {
            num.spriteName = "难过";
        }

        Sequence sq_背景 = DOTween.Sequence();
        // The label rises to the ship's local y plus 100. That value is in the space of the ship's
        // parent, where the item is moved just below.
        sq_背景.Append(item.transform.DOLocalMoveY(_btn_飞船.transform.localPosition.y - 50 + 150, 2.5f));
        // The getter sets alpha to 1, so the fade always starts fully opaque. It begins 0.5
        // seconds in and lasts 2 seconds.
        sq_背景.Insert(0.5f, DOTween.To(() => num.alpha = 1f, x => num.alpha = x, 0, 2f).SetEase(Ease.InQuad));

        // Reparenting to the ship's parent keeps the label from moving along with the ship.
        item.transform.parent = _btn_飞船.transform.parent;
        Destroy(item, 5f);
    }

    Vector3 do_随机生成位置()
    {
        // Half the grid widget's size, using integer division, bounds the random position.
        int halfWidth = _grid_频率.GetComponent<UIWidget>().width / 2;
        int halfHeight = _grid_频率.GetComponent<UIWidget>().height / 2;

        int x = common.get_rnd_含前后值(-halfWidth, halfWidth);
        int y = common.get_rnd_含前后值(-halfHeight, halfHeight);

        // Any point inside this rectangle is replaced by the centre.
        if (x > 100
            && x < 360
            && y > (-300)
            && y < 0)
        {
            return Vector3.zero;
        }
        else
        {
            return new Vector3(x, y, 0);
        }
    }

    //打节奏模式特效
    private IEnumerator do_场景特效()
    {
        // Loops until Update stops it, spawning one note each second that lives for 2 seconds.
        while (true)
        {
            GameObject go = Instantiate(Resources.Load("prefab/yinfu")) as GameObject;
            go.transform.parent = _btn_试音.transform;
            go.transform.localPosition = new Vector3(-20, 20, 0);
            go.transform.localScale =Vector3.zero;
            go.transform.DOLocalMoveY(go.transform.localPosition.y + 200, 2f);
            go.transform.DOScale(Vector3.one, 2);
            go.GetComponent<UISprite>().spriteName = "音符" + common.get_rnd_含前后值(1, 10);
            Destroy(go, 2f);
            yield return new WaitForSeconds(1);
        }
    }
}
