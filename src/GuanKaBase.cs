/*
 * Runs one level of a sound game. On wake it finds the level's child objects, then plays an entry
 * animation for the shared ship button. Clicks on the listen button, the ship button, help and
 * skip lead to sound playback, hints and scoring, and the virtual hooks let subclasses build the
 * scene, play the reference and player sounds, score and judge a pass. A 120-second timer drives a
 * two-stage star background and later decides stars and score grades. On a pass, progress is
 * saved, MainMgr's level index advances, and the next level prefab is spawned before this one is
 * destroyed; after the final level a frame-by-frame ending plays, then the Login scene loads.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using SWS;
using System.Linq;

public class GuanKaBase : MonoBehaviour {

    /// <summary>
    /// 当前关卡场景中的物体
    /// </summary>
    public Transform _trans;
    /// <summary>
    /// Level picture under child "pic"; its alpha and its child SpriteRenderers fade in on entry
    /// and fade out when the level is left.
    /// </summary>
    public UITexture _pic;
    /// <summary>
    /// Listen button at "pic/sound"; its AudioSource becomes _sourceObj and its position decides
    /// where the listen hint bubble appears.
    /// </summary>
    public GameObject _btn_试音;
    /// <summary>
    /// Only set when "object/grid" exists; hint placement, reload cleanup and Initialize_Scence
    /// read it, so it stays null on levels without a grid.
    /// </summary>
    public GameObject _grid_频率;

    /// <summary>
    /// Looked up by an absolute scene path, not under this level's transform; its AudioSource
    /// becomes _sourceBtn.
    /// </summary>
    public GameObject _btn_飞船;
    /// <summary>
    /// Switched on in do_处理关卡通过 once the level is passed.
    /// </summary>
    public GameObject _collider;
    public UILabel _scoreLab;
    /// <summary>
    /// Marker whose local position, after reparenting, becomes the ship's exit target in
    /// do_当前关卡通过动画; it is destroyed once read, and may be absent.
    /// </summary>
    public Transform _order;
    /// <summary>
    /// Marker giving the ship's entry position in Animation_显示; destroyed once read, and may be
    /// absent.
    /// </summary>
    public Transform _from;
    public AudioSource _sourceObj;
    public AudioSource _sourceBtn;
    public GameObject _help;

    /// <summary>
    /// 当前关卡数据
    /// </summary>
    public mission _mission;
    /// <summary>
    /// Set to 调试 on wake, on reload and after a failed check.
    /// </summary>
    public enum_游戏状态 en_游戏状态;
    /// <summary>
    /// Handle for a ship-sound coroutine; this class only stops it and clears it, in both click
    /// handlers.
    /// </summary>
    public Coroutine coroutine;
    /// <summary>
    /// Stopped when a listen click cuts off a reference sound that is already playing.
    /// </summary>
    public Coroutine coroutineTX;

    // 背景图片
    GameObject stars_1;
    /// <summary>
    /// Two background layers clipped through _ClipUp: stars_1 over the first 60 timer seconds and
    /// stars_2 over the next 60.
    /// </summary>
    GameObject stars_2;
    // 跳过关卡按钮
    GameObject _btn_跳过;
    // 守护星球
    Transform _object;
    // 计时器
    public Timer _time_计时器;
    /// <summary>
    /// 操作提示标记
    /// </summary>
    public bool _is操作提示 = true;

    //UFO初始位置
    Vector3 pos;

    /// <summary>
    /// MainMgr播放当前关卡的时间参数值，默认3秒
    /// </summary>
    public float _time_切换场景 = 3;
    //屏幕宽高
    float width = 1280;
    float heigth = 720;
    // 图片出现或消失所需时间
    float time_渐变时间 = 0.5f;
    // 图片停留的时间
    float time_停留时间 = 1f;


    /// <summary>
    /// Children are found by fixed paths. A level prefab needs pic, pic/sound, collider, object,
    /// help, object/score, object/btn and object/stars/stars_1 and stars_2, because reading
    /// .gameObject or a component from a missing one throws here. Order, From and grid may be
    /// absent and then stay null.
    /// </summary>
    public void Awake() {

        _trans = transform;
        _pic = _trans.Find("pic").GetComponent<UITexture>();
        _btn_试音 = _trans.Find("pic/sound").gameObject;
        _collider = _trans.Find("collider").gameObject;
        _object = _trans.Find("object");
        _help = _trans.Find("help").gameObject;
        _order = _object.Find("Order");
        _from = _object.Find("From");
        _scoreLab = _object.Find("score").GetComponent<UILabel>();
        // 该游戏没有调音部件，则不用查找音符
        if (_object.Find("grid") != null) {
            _grid_频率 = _object.Find("grid").gameObject;
        }
        // GameObject.Find only returns active objects, so the ship must be active when a level
        // wakes.
        _btn_飞船 = GameObject.Find("UI Root/btn/UFO").gameObject;
        _sourceObj = _btn_试音.GetComponent<AudioSource>();
        _sourceBtn = _btn_飞船.GetComponent<AudioSource>();

        _btn_跳过 = _object.Find("btn").gameObject;
        stars_1 = _object.Find("stars/stars_1").gameObject;
        stars_2 = _object.Find("stars/stars_2").gameObject;

        pos = _btn_飞船.transform.localPosition;

        // 获取当前关卡数据
        _mission =MainMgr.mission;
        en_游戏状态 = enum_游戏状态.调试;
        // Update, get_过关星星 and do_显示当前关卡分数 compare this timer's _currentTime with 60 and 120.
        _time_计时器 = new Timer(120f);
        _scoreLab.alpha = 0;
        // The playing area stays hidden until the first listen click reveals it.
        _object.gameObject.SetActive(false);
        // The skip button shows only when MainMgr is in debug mode.
        _btn_跳过.SetActive(MainMgr._is调试状态);

        // Registers this component with MainMgr as the current level.
        MainMgr._guanKaBase = transform.GetComponent<GuanKaBase>();

        UIEventListener.Get(_btn_试音).onClick=onclick_试听声音;
        UIEventListener.Get(_btn_飞船).onClick = onclick_播放声音;
        UIEventListener.Get(_btn_跳过).onClick = onclick_跳过当前关卡;
        UIEventListener.Get(_help).onClick = onclick_帮助;

    }

    void Start() {
        // Start runs after Awake, so the entry animation can use every reference found there.
        do_场景开始动画();
    }


    public void Update() {
        // 计时器开始计时
        _time_计时器.UpdateTimer(Time.deltaTime);
        if (_time_计时器._isTicking) {
            if (_time_计时器._currentTime <= 60) {
                var p = _time_计时器._currentTime / 60;
                stars_1.GetComponent<_2dxFX_Clipping>()._ClipUp = p;
            }
            if (_time_计时器._currentTime > 60 && _time_计时器._currentTime <= 120) {
                var p = (_time_计时器._currentTime - 60) / 60;
                stars_2.GetComponent<_2dxFX_Clipping>()._ClipUp = p;
            }
        }

        // 调试状态，进行下一关提示
        if (Input.GetKeyDown(KeyCode.S)) {
            // Pressing S opens the next-level prompt directly, without any score check.
            do_进行下一关提示();
        }

    }


    /// <summary>
    /// Hook for building the level's sounds and objects. It is called on the first listen when
    /// SoundBase._soundlist is empty, and after a reload when the grid has no children.
    /// </summary>
    public virtual void do_初始化场景() { }

    /// <summary>
    /// 试听关卡参考声音
    /// </summary>
    public virtual void do_试听当前关卡声音() { }

    /// <summary>
    /// 播放玩家调音的声音
    /// </summary>
    public virtual void do_播放玩家调试声音() { }
    /// <summary>
    /// 计算关卡分数
    /// </summary>
    public virtual float do_计算当前关卡分数() { return 0; }

    /// <summary>
    /// Pass test for a score; the base version returns false, so no level passes by play unless a
    /// subclass overrides it.
    /// </summary>
    public virtual bool do_当前关卡是否通过(float score) { return false; }

    /// <summary>
    /// 玩家调试声音的播放协程器
    /// </summary>
    public void do_玩家调试声音结束事件() {
        // Scoring runs as a coroutine so that, on a pass, it can wait 2 s before opening the
        // next-level prompt.
        StartCoroutine(do_调试声音结束());
    }

    /// <summary>
    /// 关闭当前关卡的所有声音接口
    /// </summary>
    public void do_关闭当前关卡所有声音() {
        do_暂停声音(_sourceObj);
        do_暂停声音(_sourceBtn);
        // The coroutine field itself is left as is; only the click handlers null it.
        do_暂停协程声音(coroutine);
    }

    /// <summary>
    /// 玩家关卡通过（失败）提示
    /// </summary>
    /// <param name="txt"></param>
    public void do_玩家过关失败提示(string txt) {
        // Shows a text bubble that destroys itself after 2 seconds.
        var go = common.get_创建预制体("prefab/Box/point", _trans);
        var lab = go.GetComponentInChildren<UILabel>();
        lab.text = txt;
        GameObject.Destroy(go, 2);
    }

    /// <summary>
    /// 初始化场景的声音列表和物体列表
    /// </summary>
    /// <param name="btn"></param>
    void onclick_初始化场景(GameObject btn) {
        // Builds only when the shared sound list is empty, so later listens do not rebuild it.
        if (SoundBase._soundlist == null || SoundBase._soundlist.Count < 1) {
            do_初始化场景();
        }
        Destroy(btn);
    }

    void onclick_试听声音(GameObject btn) {
        // 暂停UFO发音
        if (do_暂停协程声音(coroutine)) coroutine = null;
        // Works as a toggle: a click while the reference sound plays only stops it and
        // coroutineTX, then returns.
        if (do_暂停声音(_sourceObj)) {
            if (coroutineTX != null) StopCoroutine(coroutineTX);
            return;
        }
        // 操作提示(当声音播放的时候，第一进入关卡的时候，调用)
        if (_is操作提示) {
            _is操作提示 = false;
            // 初始化场景
            onclick_初始化场景(null);
            StartCoroutine(do_操作提示(_mission.游戏类型));
        }
        // Stops the player's sound before the reference sound plays.
        do_暂停声音(_sourceBtn);
        do_试听当前关卡声音();
        // 开始计时游戏
        if (!_time_计时器._isTicking) {
            _time_计时器.StartTimer();
        }
        // 开始玩游戏，显示物体
        if (!_object.gameObject.activeSelf) {
            _object.gameObject.SetActive(true);
        }

    }

    /// <summary>
    /// 玩家调整完声音按键的回调处理事件
    /// </summary>
    /// <param name="btn"></param>
    void onclick_播放声音(GameObject btn) {

        // Before the player has listened once, this button only shows a hint that points at the
        // listen button.
        if (_is操作提示) {
            do_提示听试音();
            return;
        }
        // 暂停UFO发音
        if (do_暂停协程声音(coroutine)) coroutine = null;
        // A second click while the player's sound plays just stops it.
        if (do_暂停声音(_sourceBtn)) return;
        do_暂停声音(_sourceObj);
        // For the microphone game type the click stops sounds and does nothing more.
        if (_mission.游戏类型 == enum_游戏类型.麦克风唱音符) return;
        // 玩家声音播放
        do_播放玩家调试声音();
        // 玩家调试声音的播放协程器
        do_玩家调试声音结束事件();
    }

    /// <summary>
    /// 玩家通过当前关卡（跳转下一关）
    /// </summary>
    /// <param name="btn"></param>
    void onclick_确定继续下一关(GameObject btn) {
        // Both prompt choices go through GuanKaPass_Box, which fades the dialog and blur before
        // acting; true advances, false reloads.
        StartCoroutine(GuanKaPass_Box(true, btn));
    }

    void onclick_重玩当前关卡(GameObject btn) {
        StartCoroutine(GuanKaPass_Box(false, btn));
    }

    void onclick_跳过当前关卡(GameObject btn) {
        // The debug skip passes the level directly and skips scoring.
        do_当前关卡通过();
    }

    ///帮助按键
    void onclick_帮助(GameObject btn) {
        // Before the first listen, help points at the listen button; after it, help replays the
        // game-type hint.
        if (_is操作提示) {
            do_提示听试音();
        } else {
            StartCoroutine(do_操作提示(_mission.游戏类型));
        }

    }


    /// <summary>
    /// 重返菜单界面
    /// </summary>
    /// <param name="btn"></param>
    void onclick_backLogin(GameObject btn) {
        // Handler for the end-of-game About box.
        StartCoroutine(wait_关卡重新加载());
    }

    void do_当前关卡通过() {
        // The exit animation runs only when another level follows; after the final level,
        // do_处理关卡通过 has already started the ending.
        bool isNext = do_处理关卡通过();
        if (isNext) StartCoroutine(do_当前关卡通过动画());
    }

    /// <summary>
    /// 处理当前关卡完成的事件，准备下个场景要销毁的物体， 返回值判断是否进入下一关(是否已经到达最后一关)
    /// </summary>
    /// <returns></returns>
    bool do_处理关卡通过() {
        // 记录完成当前关卡需要的星星数量
        int star = get_过关星星();
        // Stars are stored per level index and saved only when they beat the stored value. A
        // stored 2 and an earned 3 updates the entry to 3, while an earned 2 leaves it alone.
        if (star > Configure._dict[MainMgr._当前关卡序号]) {
            Configure._dict[MainMgr._当前关卡序号] = star;
            // A next-level entry below zero is raised to 0 when this level's record improves.
            if (MainMgr._当前关卡序号 < Configure._dict.Count && Configure._dict[MainMgr._当前关卡序号 + 1] < 0) {
                Configure._dict[MainMgr._当前关卡序号 + 1] = 0;
            }
            Configure.SaveData();
        }

        // 关闭当前关卡所有声音
        do_关闭当前关卡所有声音();
        // 进入下一关之前，先清空此前关卡的声音列表集合
        SoundBase._soundlist.Clear();
        // 进入下一个关卡
        MainMgr._当前关卡序号++;

        // 判断是否通关结束
        if (MainMgr._当前关卡序号 > MainMgr._全部关卡数量) {
            print("游戏已通关");
            do_所有关卡通过();
            return false;
        }

        // 准备当前关卡数据
        MainMgr.mission = mission_datas.dict[MainMgr._当前关卡序号];

        // 释放当前关卡无法操作
        _collider.SetActive(true);

        // 设置玩家调试按键不可操作，并隐藏按键文本
        UIEventListener.Get(_btn_飞船).onPress = null;
        // The ship's press handler and label are cleared so the outgoing ship cannot be used
        // during the transition.
        _btn_飞船.GetComponentInChildren<UILabel>().text = string.Empty;

        // Hides the playing area and help while the scene changes.
        _object.gameObject.SetActive(false);
        _help.SetActive(false);

        return true;
    }

    /// <summary>
    /// 通关计算玩家得星星数量
    /// </summary>
    /// <returns></returns>
    int get_过关星星() {
        // 停止计时
        if (_time_计时器._isTicking) _time_计时器.StopTimer();
        // Stops the timer first, which also freezes the clock when the next-level prompt calls
        // this. Under 60 s gives 3 stars, 60 s to under 120 s gives 2, and over 120 s gives 1; at
        // 75 s, for example, the result is 2.
        int star = 0;
        if (_time_计时器._currentTime < 60) {
            star = 3;
        } else if (_time_计时器._currentTime >= 60 && _time_计时器._currentTime < 120) {
            star = 2;
        } else if (_time_计时器._currentTime > 120) {
            star = 1;
        }
        return star;
    }

    void do_所有关卡通过() {
        // Hides the playing area and starts the ending sequence.
        _object.gameObject.SetActive(false);

        StartCoroutine(do_所有关卡结束动画());
    }

    /// <summary>
    /// 显示当前关卡的分数
    /// </summary>
    void do_显示当前关卡分数(float score) {
        // Negative scores are clamped to 0 before the digits are drawn.
        if (score < 0) score = 0;

        var sco = common.get_创建预制体("prefab/Box/Score", _object.transform);
        var grid = sco.GetComponentInChildren<UIGrid>();
        sco.transform.localScale = Vector3.zero;
        // Digits are sprite children of a UIGrid, followed by one extra 85x85 cell that keeps the
        // prefab's sprite. A score of 47 gives "4", "7" and the extra cell; any score of 100 or
        // more is drawn as 1, 0, 0.
        if ((int)score < 10) {
            var num1 = common.get_创建预制体("prefab/Box/num", grid.transform);
            var num2 = common.get_创建预制体("prefab/Box/num", grid.transform);
            num1.GetComponent<UISprite>().spriteName = ((int)score).ToString();
            num2.GetComponent<UIWidget>().height = 85;
            num2.GetComponent<UIWidget>().width = 85;
        } else if ((int)score < 100) {
            var num1 = common.get_创建预制体("prefab/Box/num", grid.transform);
            var num2 = common.get_创建预制体("prefab/Box/num", grid.transform);
            var num3 = common.get_创建预制体("prefab/Box/num", grid.transform);
            num1.GetComponent<UISprite>().spriteName = ((int)score / 10).ToString();
            num2.GetComponent<UISprite>().spriteName = ((int)score % 10).ToString();
            num3.GetComponent<UIWidget>().height = 85;
            num3.GetComponent<UIWidget>().width = 85;
        } else {
            var num1 = common.get_创建预制体("prefab/Box/num", grid.transform);
            var num2 = common.get_创建预制体("prefab/Box/num", grid.transform);
            var num3 = common.get_创建预制体("prefab/Box/num", grid.transform);
            var num4 = common.get_创建预制体("prefab/Box/num", grid.transform);
            num1.GetComponent<UISprite>().spriteName = "1";
            num2.GetComponent<UISprite>().spriteName = "0";
            num3.GetComponent<UISprite>().spriteName = "0";
            num4.GetComponent<UIWidget>().height = 85;
            num4.GetComponent<UIWidget>().width = 85;
        }
    
        // 完成当前关卡历时多少秒
        float time = _time_计时器._currentTime;
        var lab = sco.GetComponentInChildren<UILabel>();
        int gradeScore = 0;
        // 频率对准最大值
        switch (_mission.游戏类型) {
            case enum_游戏类型.多音琴:
                gradeScore = 100;
                break;
            case enum_游戏类型.弹琴:
                if (time < 60)
                    gradeScore = 100;
                else if (time < 120)
                    gradeScore = 90;
                else
                    gradeScore = 80;
                break;
            case enum_游戏类型.混合音选单音:
                lab.text = string.Empty;
                break;
            case enum_游戏类型.敲节奏:
                if (time < 60)
                    gradeScore = 70;
                else if (time < 120)
                    gradeScore = 60;
                else
                    gradeScore = 50;
                break;
            case enum_游戏类型.调频率:
                if (time < 60)
                    gradeScore = 90;
                else if (time < 120)
                    gradeScore = 80;
                else
                    gradeScore = 70;
                break;
            case enum_游戏类型.听音排列波形:
                gradeScore = 100;
                break;
            case enum_游戏类型.麦克风唱音符:
            case enum_游戏类型.语音识别:
                if (time < 60)
                    gradeScore = 80;
                else if (time < 120)
                    gradeScore = 70;
                else
                    gradeScore = 60;
                break;
        }
        // The label shows whether the score met the threshold; 85 against 90 shows "<90...".
        if (score >= gradeScore)
            lab.text = ">=" + gradeScore + "！";
        else
            lab.text = "<" + gradeScore + "...";

        // The panel scales from zero to full in 0.06 s, holds for 1 s, then fades out in 0.1 s.
        // The total of 1.16 s matches the Destroy delay below.
        Sequence sq = DOTween.Sequence();
        sq.Append(sco.transform.DOScale(Vector3.one, .06f));
        sq.Append(sco.transform.DOScale(Vector3.one, 1f));
        UIPanel panel = sco.GetComponent<UIPanel>();
        // The getter forces alpha to 1, so the fade always starts opaque.
        sq.Append(DOTween.To(
            getter: () => { return panel.alpha = 1f; },
            setter: x => panel.alpha = x,
            0, .1f).SetEase(Ease.InQuad));
        GameObject.Destroy(sco, 1.16f);

    }

    /// <summary>
    /// 进行下一关游戏提示
    /// </summary>
    void do_进行下一关提示() {

        // Turns on camera blur behind the dialog; GuanKaPass_Box later steps it down and turns it
        // off.
        GameObject go = GameObject.Find("UI Root/Camera");
        if (go != null) {
            go.GetComponent<MyDepthOfField>().enabled = true;
        }

        // 创建背景界面
        var light = common.get_创建预制体("SpecialEffects/Light", _trans);
        var pointTX = common.get_创建预制体("prefab/Box/NextPoint", _trans);

        GameObject confirmBtn = pointTX.transform.Find("confirm").gameObject;
        GameObject cancelBtn = pointTX.transform.Find("cancel").gameObject;

        // The confirm child reloads the level and the cancel child advances to the next one.
        UIEventListener.Get(confirmBtn).onClick = onclick_重玩当前关卡;
        UIEventListener.Get(cancelBtn).onClick = onclick_确定继续下一关;

        Transform grid = pointTX.transform.Find("grid");
        // One star is created per point earned. Each gets a Floating whose perRadian rises by 0.01
        // per star, so three stars get 0.09, 0.10 and 0.11.
        int grade = get_过关星星();
        if (grade > 0) {
            float x = 0.09f;
            // 创建完成当前关卡的星星
            for (int i = 0; i < grade; i++) {
                var star = common.get_创建预制体("prefab/Stars", grid.transform);
                star.GetComponent<UIWidget>().width = 80;
                star.GetComponent<UIWidget>().height = 80;
                // Index 1 is the first child widget, because GetComponentsInChildren lists the
                // root's own widget first.
                star.GetComponentsInChildren<UIWidget>()[1].width = 100;
                star.GetComponentsInChildren<UIWidget>()[1].height = 100;
                Floating floating = star.AddComponent<Floating>();
                floating.perRadian = x;
                x += 0.01f;
            }
            // The grid is repositioned only after every star is added.
            grid.GetComponent<UIGrid>().Reposition();
        }
        
        
    }

    /// <summary>
    /// 初始化下一个关卡场景
    /// </summary>
    /// <returns></returns>
    public static GameObject do_创建下一关场景(mission miss, Transform mgr) {
        // The prefab is named by the mission's 序号: 序号 5 loads "prefab/GuanKa/5" and names the
        // instance "5".
        var go = common.get_创建预制体(
            "prefab/GuanKa/" + miss.序号, mgr);
        go.name = miss.序号.ToString();
        return go;
    }

    #region 公共接口

    /// <summary>
    /// Returns whether something was playing; callers treat true as a stop toggle and skip the rest
    /// of the click.
    /// </summary>
    bool do_暂停声音(AudioSource source) {
        if (source.isPlaying) {
            source.Stop();
            return true;
        }
        return false;
    }

    /// <summary>
    /// The parameter shadows the field, so callers null the field themselves when this returns
    /// true.
    /// </summary>
    bool do_暂停协程声音(Coroutine coroutine) {
        if (coroutine != null) {
            StopCoroutine(coroutine);
            return true;
        }
        return false;
    }

    /// <summary>
    /// 操作提示（当播放声音的时候）
    /// </summary>
    void do_提示听试音() {
        // Removes any existing bubble named "point" so only one hint shows at a time.
        Transform po = _trans.Find("point");
        if (po != null) {
            Destroy(po.gameObject);
        }
        var go = common.get_创建预制体("prefab/Box/point", _trans);
        go.name = "point";
        // For a listen button low in the level (local y under 150) the bubble sits 0.5 world units
        // above it. Otherwise the bubble is turned 180°, its text is turned back, and it sits 0.5
        // below.
        if (_btn_试音.transform.localPosition.y < 150) {
            go.transform.position = _btn_试音.transform.position + new Vector3(0, 0.5f, 0);
        } else {
            go.transform.DOLocalRotate(new Vector3(0, 0, 180), 0);
            go.GetComponentInChildren<UILabel>().transform.DOLocalRotate(new Vector3(0, 0, 180), 0);
            go.transform.position = _btn_试音.transform.position - new Vector3(0, 0.5f, 0);
        }
        var content = go.transform.Find("content");
        UILabel lab = content.GetComponent<UILabel>();
        lab.text = "点我，听听声音";
        // The hint removes itself after 3 seconds.
        GameObject.Destroy(go, 3);
    }


    /// <summary>
    /// 操作提示
    /// </summary>
    IEnumerator do_操作提示(enum_游戏类型 gameType) {
        // If a "point" hint is already showing, the routine waits one frame and does nothing more.
        Transform pointObj = _trans.Find("point");
        if (pointObj != null) {
            yield return null;
        } else {
            // For 多音琴, a pointer follows a bezier path that starts at grid child "0" and is
            // removed after 6 s.
            if (gameType == enum_游戏类型.多音琴) {
                var tx = common.get_创建预制体("prefab/playHelp", _trans);
                var po = tx.transform.Find("point").gameObject;
                // 设置路径
                Transform from = _grid_频率.transform.Find("0");
                po.transform.position = from.position;
                BezierPathManager road = ((GameObject)Resources.Load("prefab/path/point_path")).GetComponent<BezierPathManager>();
                // Every path point moves by the same offset so the path starts at the pointer;
                // with the first point at (1,2,0) and the pointer at (3,2,0), all points shift by
                // (2,0,0).
                Vector3 offset = po.transform.position - road.pathPoints[0];
                for (int j = 0; j < road.pathPoints.Length; j++) {
                    road.pathPoints[j] += offset;
                }
                // 添加移动脚本
                po.AddComponent<splineMove>();
                po.GetComponent<splineMove>().pathContainer = road;
                po.GetComponent<splineMove>().timeValue = splineMove.TimeValue.time;
                po.GetComponent<splineMove>().speed = 5;
                po.GetComponent<splineMove>().pathMode = DG.Tweening.PathMode.TopDown2D;
                po.GetComponent<splineMove>().easeType = Ease.InOutBack;
                po.GetComponent<splineMove>().lockRotation = AxisConstraint.Z;
                po.GetComponent<splineMove>().isLookAt = false;
                po.GetComponent<splineMove>().StartMove();
                // 6秒后移除
                GameObject.Destroy(tx, 6);
            }
            // 多行文本提示
            string[] str = get_提示(gameType).Split('|');
            if (str.Length > 1) {
                for (int i = 0; i < str.Length; i++) {
                    GameObject go = common.get_创建预制体("prefab/Box/point", _trans);
                    go.name = "point";
                    // The second line, and every line for the two microphone-style types, points
                    // at the ship with the larger 棉云提示2 bubble. Subtracting (-150,125,0) places it
                    // 150 to the right of the ship and 125 below.
                    if (i == 1 || gameType == enum_游戏类型.麦克风唱音符 || gameType == enum_游戏类型.语音识别) {
                        go.transform.localPosition = _btn_飞船.transform.localPosition - new Vector3(-150, 125, 0);
                        // 修改箭头方向 和 长度
                        go.GetComponentInChildren<UISprite>().spriteName = "棉云提示2";
                        go.GetComponentInChildren<UISprite>().width = 370;
                        go.GetComponentInChildren<UISprite>().height = 245;
                        go.GetComponentInChildren<UILabel>().transform.localPosition = new Vector3(0, -35, 0);
                    } else {
                        if (gameType == enum_游戏类型.听音排列波形) {
                            go.transform.position = _trans.Find("object/Scroll View").Find("0").position;
                        } else {
                            // The first line points at the middle grid child by name; 7 children
                            // give child "3", placed 0.5 units above it.
                            int count = _grid_频率.transform.childCount;
                            go.transform.position = _grid_频率.transform.Find((count / 2).ToString()).position + new Vector3(0, 0.5f, 0);
                        }

                    }
                    // The tween's start is set to where the bubble was just placed.
                    go.GetComponent<TweenPosition>().from = go.transform.localPosition;
                    go.GetComponentInChildren<UILabel>().text = str[i];
                    yield return new WaitForSeconds(3);
                    GameObject.Destroy(go);
                }
            } else {// 单行文本提示

                GameObject go = common.get_创建预制体("prefab/Box/point", _trans);
                go.name = "point";
                // A single-line hint lasts 3 s and points at the ship for 敲节奏, at the scroll view
                // for the waveform type, and otherwise at the middle grid child or the grid itself
                // when no child has that name.
                if (gameType == enum_游戏类型.敲节奏) {
                    go.transform.localPosition = _btn_飞船.transform.localPosition - new Vector3(-150, + 125, 0);
                    // 修改箭头方向 和 长度
                    go.GetComponentInChildren<UISprite>().spriteName = "棉云提示2";
                    go.GetComponentInChildren<UISprite>().width = 370;
                    go.GetComponentInChildren<UISprite>().height = 245;
                    go.GetComponentInChildren<UILabel>().transform.localPosition = new Vector3(0, -35, 0);
                } else {
                    if (gameType == enum_游戏类型.听音排列波形) {
                        go.transform.position = _trans.Find("object/Scroll View").position;
                    } else {
                        int count = _grid_频率.transform.childCount;
                        var po = _grid_频率.transform.Find((count / 2).ToString());
                        if (po != null) {
                            go.transform.position = po.position + new Vector3(0, 0.5f, 0);
                        } else {
                            go.transform.position = _grid_频率.transform.position + new Vector3(0, 0.5f, 0);
                        }
                        
                    }

                }
                go.GetComponent<TweenPosition>().from = go.transform.localPosition;
                go.GetComponentInChildren<UILabel>().text = str[0];
                GameObject.Destroy(go, 3);
            }
        }
    }

    string get_提示(enum_游戏类型 gameType) {
        // Types that are not listed return an empty string, which Split turns into one empty line
        // and so into a single bubble.
        string str = string.Empty;
        switch (gameType) {
            case enum_游戏类型.多音琴:
            case enum_游戏类型.弹琴:
                str = "上下拖动，调节音符|点我，听听调好的音乐";
                break;
            case enum_游戏类型.调频率:
                str = "拖动来调节音调|点我，听听调好的声音";
                break;
            case enum_游戏类型.混合音选单音:
                str = "选择下，哪些声音出现过";
                break;
            case enum_游戏类型.听音排列波形:
                str = "拖动找到正确的顺序";
                break;
            case enum_游戏类型.麦克风唱音符:
                str = "按住我来录音|然后唱出刚才的声音";
                break;
            case enum_游戏类型.敲节奏:
                str = "按节奏点我";
                break;
            case enum_游戏类型.语音识别:
                str = "按住我来录音|说'妈妈'";
                break;
        }
        return str;
    }

    #endregion

    /// <summary>
    /// 场景开始时间动画
    /// </summary>
    void do_场景开始动画() {

        // UFO开始运动动画
        if (UFO._is_移动动画) {
            // UFO._is_移动动画 is set by the previous level's exit; when it is set, the fade-in entry
            // runs, otherwise the ship flies in along a path.
            StartCoroutine(Animation_显示());
        } else {
            StartCoroutine(Animation_移动());
        }
        // This runs after the entry coroutine's first section has already read _time_切換场景. A 0 set
        // by the previous level therefore makes that one fade instant, and later entries use 3 s.
        _time_切换场景 = 3;
    }

    /// <summary>
    /// 关卡重新加载
    /// </summary>
    void do_关卡重新加载() {
        en_游戏状态 = enum_游戏状态.调试;
        // Reload resets state, the timer, both star clips, the grid children and the score label,
        // then rebuilds the scene.
        _time_计时器.ReStartTimer();
        stars_1.GetComponent<_2dxFX_Clipping>()._ClipUp = 0;
        stars_2.GetComponent<_2dxFX_Clipping>()._ClipUp = 0;
        common.do_销毁子物体(_grid_频率);
        _scoreLab.text = "0";
        // Destroy takes effect at the end of the frame, so the 0.1 s wait in Initialize_Scence
        // lets the grid's childCount drop before the empty check.
        StartCoroutine(Initialize_Scence());
    }

    IEnumerator Animation_移动() {
        GameObject root = GameObject.Find("UI Root/Camera");
        // The previous level placed this one at x = width/2 or x = width; the camera pans there
        // over 3 or 6 s to match that level's Destroy delay.
        if (_trans.localPosition.x == width / 2) {
            root.transform.DOLocalMoveX(width / 2, 3).SetEase(Ease.InOutQuad);
        } else if (_trans.localPosition.x == width) {

            root.transform.DOLocalMoveX(width, 6).SetEase(Ease.InOutQuad);
        }

        // 首先设置路线点
        int id = common.get_rnd_含前后值(1, 6);
        if (id != 6) {
            var road = ((GameObject)Resources.Load("prefab/path/path" + id)).GetComponent<BezierPathManager>();
            // The path is shifted so its first point lies on the ship's current position.
            Vector3 offset = _btn_飞船.transform.position - road.pathPoints[0];
            for (int i = 0; i < road.pathPoints.Length; i++) {
                road.pathPoints[i] += offset;
            }
            // 然后添加移动脚本
            _btn_飞船.AddComponent<splineMove>();
            _btn_飞船.GetComponent<splineMove>().pathContainer = road;
            _btn_飞船.GetComponent<splineMove>().timeValue = splineMove.TimeValue.time;
            _btn_飞船.GetComponent<splineMove>().speed = 3;
            _btn_飞船.GetComponent<splineMove>().pathMode = DG.Tweening.PathMode.TopDown2D;
            _btn_飞船.GetComponent<splineMove>().easeType = Ease.InOutBack;
            _btn_飞船.GetComponent<splineMove>().lockRotation = AxisConstraint.Z;
            _btn_飞船.GetComponent<splineMove>().isLookAt = false;
            _btn_飞船.GetComponent<splineMove>().StartMove();
            yield return new WaitForSeconds(3);
        } else {// 当ID为六的时候，UFO分三段路径飞行
            for (int i = 1; i < 4; i++) {
                var road1 = ((GameObject)Resources.Load("prefab/path/path6_" + i)).GetComponent<BezierPathManager>();
                Vector3 offset = _btn_飞船.transform.position - road1.pathPoints[0];
                for (int j = 0; j < road1.pathPoints.Length; j++) {
                    road1.pathPoints[j] += offset;
                }
                // 然后添加移动脚本
                _btn_飞船.AddComponent<splineMove>();
                _btn_飞船.GetComponent<splineMove>().pathContainer = road1;
                _btn_飞船.GetComponent<splineMove>().timeValue = splineMove.TimeValue.time;
                // The segments use 0.75, 1.5 and 0.75, and each wait equals its value, so the
                // three-part flight also takes 3 s.
                float spd = .75f;
                if (i == 2) {
                    spd = 1.5f;
                }
                _btn_飞船.GetComponent<splineMove>().speed = spd;
                _btn_飞船.GetComponent<splineMove>().pathMode = DG.Tweening.PathMode.TopDown2D;
                _btn_飞船.GetComponent<splineMove>().lockRotation = AxisConstraint.Z;
                _btn_飞船.GetComponent<splineMove>().isLookAt = false;
                _btn_飞船.GetComponent<splineMove>().StartMove();
                yield return new WaitForSeconds(spd);
            }
        }
        Vector3 uFOpos = _btn_飞船.transform.localPosition;
        if (_trans.localPosition.x == width / 2) {
            // The stop point is shifted by the level's offset, because the level has not yet moved
            // back to the origin.
            _btn_飞船.transform.DOLocalMove(_mission.停留点 + new Vector3(width / 2, 0, 0), 1.5f).SetEase(Ease.OutBack);
            yield return new WaitForSeconds(1.5f);
        } else if (_trans.localPosition.x == width) {
            _btn_飞船.transform.DOLocalMove(_mission.停留点 + new Vector3(width, 0, 0), 3f).SetEase(Ease.OutBack);
            yield return new WaitForSeconds(3);
        }
        // The camera and level snap back to the origin, and the ship moves left by the same offset
        // so it stays in place on screen; a ship at x=1000 in a level at 640 ends at 360.
        root.transform.localPosition = Vector3.zero;
        if (_trans.localPosition.x == width / 2) {
            _trans.transform.localPosition = Vector3.zero;
            Vector3 pos = _btn_飞船.transform.localPosition;
            _btn_飞船.transform.localPosition = new Vector3(pos.x - width / 2, pos.y, pos.z);
        } else if (_trans.localPosition.x == width) {
            _trans.transform.localPosition = Vector3.zero;
            Vector3 pos = _btn_飞船.transform.localPosition;
            _btn_飞船.transform.localPosition = new Vector3(pos.x - width, pos.y, pos.z);
        }
        // Stops the leftward particle drift that the exit animation set.
        _btn_飞船.GetComponentInChildren<EllipsoidParticleEmitter>().localVelocity = Vector3.zero;
        yield return new WaitForSeconds(0.1f);
        // Sprites still fully transparent fade in over 1 s; each getter resets the sprite to
        // transparent black so the tween starts there.
        SpriteRenderer[] sprites = _pic.GetComponentsInChildren<SpriteRenderer>();
        if (sprites != null && sprites.Length > 0) {
            for (int i = 0; i < sprites.Length; i++) {
                var r = sprites[i];
                if (r.color.a == 0) {
                    DOTween.To(
                        getter: () => { Color c = new Color(0, 0, 0, 0); r.color = c; return c; },
                        setter: x => r.color = x,
                        new Color(1, 1, 1, 1), 1f
                        );
                }

            }
        }
    }

    IEnumerator Animation_显示() {

        Debug.Log("显示");
        // The picture, its visible sprites and the listen button sprite all fade from 0 to 1 over
        // _time_切換场景; each getter forces the start value.
        DOTween.To(
            getter: () => { return _pic.alpha = 0; },
            setter: x => _pic.alpha = x,
            1, _time_切换场景);
        SpriteRenderer[] sprites = _pic.GetComponentsInChildren<SpriteRenderer>();
        if (sprites != null && sprites.Length > 0) {
            for (int i = 0; i < sprites.Length; i++) {
                var r = sprites[i];
                if (r.color.a != 0) {
                    DOTween.To(
                        getter: () => { Color c = new Color(0, 0, 0, 0); r.color = c; return c; },
                        setter: x => r.color = x,
                        new Color(1, 1, 1, 1), 3
                        );
                }
            }
        }
        DOTween.To(
            getter: () => { return _btn_试音.GetComponent<UISprite>().alpha = 0; },
            setter: x => _btn_试音.GetComponent<UISprite>().alpha = x,
            1, _time_切换场景);
        yield return new WaitForSeconds(_time_切换场景);
        // _from is not used when UFO._is_登录状态 is set. Reparenting before reading localPosition
        // puts the entry point in the ship's parent space.
        if (_from != null && !UFO._is_登录状态) {
            _from.transform.parent = _btn_飞船.transform.parent;
            Vector3 from = _from.localPosition;
            GameObject.Destroy(_from.gameObject);
            _btn_飞船.transform.localPosition = from;
            yield return new WaitForSeconds(.1f);
        }
        // The ship's clip is cleared, then it grows to full scale and flies to the stop point over
        // 1.5 s.
        _sourceBtn.clip = null;
        _btn_飞船.SetActive(true);
        _btn_飞船.transform.DOScale(Vector3.one, 1.5f);
        _btn_飞船.transform.DOLocalMove(_mission.停留点, 1.5f).SetEase(Ease.OutBack);
        _btn_飞船.GetComponentInChildren<SpriteRenderer>().color = new Color(1, 1, 1, 1);
        // Clearing both flags makes a later level's Start use Animation_移动 unless an exit sets
        // _is_移动动画 again.
        UFO._is_移动动画 = false;
        UFO._is_登录状态 = false;
       
        yield return new WaitForSeconds(.1f);
        // A second pass fades in any sprites still at alpha 0 after the first pass.
        SpriteRenderer[] sprites1 = _pic.GetComponentsInChildren<SpriteRenderer>();
        if (sprites1 != null && sprites1.Length > 0) {
            for (int i = 0; i < sprites1.Length; i++) {
                var r = sprites1[i];
                if (r.color.a == 0) {
                    DOTween.To(
                        getter: () => { Color c = new Color(0, 0, 0, 0); r.color = c; return c; },
                        setter: x => r.color = x,
                        new Color(1, 1, 1, 1), 1f
                        );
                }
            }
        }
    }


    /// <summary>
    /// 延时后让试音按钮的图片先淡出再淡入
    /// </summary>
    /// <returns></returns>
    IEnumerator Change_UFOTX_FX(float time) {
        // After the delay, each listen-button sprite fades out for 1 s and then back in, one
        // sprite at a time, so n sprites take about n seconds.
        yield return new WaitForSeconds(time);
        _btn_飞船.GetComponentInChildren<EllipsoidParticleEmitter>().localVelocity = Vector3.zero;
        var renders = _btn_试音.GetComponentsInChildren<SpriteRenderer>();
        if (renders != null && renders.Length > 0) {
            for (int i = 0; i < renders.Length; i++) {
                var r = renders[i];
                DOTween.To(
                    getter: () => { Color c = new Color(1, 1, 1, 1); r.color = c; return c; },
                    setter: x => r.color = x,
                    new Color(0, 0, 0, 0), 1f).SetEase(Ease.InQuad);
                yield return new WaitForSeconds(1f);
                DOTween.To(
                        getter: () => { Color c = new Color(0, 0, 0, 0); r.color = c; return c; },
                        setter: x => r.color = x,
                        new Color(1, 1, 1, 1), 1f).SetEase(Ease.InQuad);
            }
        }
    }

    /// <summary>
    /// 初始化场景参数
    /// </summary>
    IEnumerator Initialize_Scence() {
        yield return new WaitForSeconds(0.1f);
        // A null grid also counts as empty, so levels without a grid rebuild on every reload.
        if (_grid_频率 == null || _grid_频率.transform.childCount < 1) {
            do_初始化场景();
        }
    }

    /// <summary>
    /// 玩家调试声音的播放协程器
    /// </summary>
    /// <returns></returns>
    IEnumerator do_调试声音结束() {
        // The score is computed as soon as playback starts. For 混合音选单音 the result shows as "成功" or
        // "失败" text; other types show the digit score, except 语音识别, and open the prompt 2 s after
        // a pass.
        float score = do_计算当前关卡分数();
        // 判断关卡是否完成
        if (_mission.游戏类型 == enum_游戏类型.混合音选单音) {
            if (do_当前关卡是否通过(score)) {
                do_玩家过关失败提示("成功");
                yield return new WaitForSeconds(2);
                do_进行下一关提示();
                _scoreLab.text = "恭喜过关";

            } else {
                en_游戏状态 = enum_游戏状态.调试;
                _scoreLab.text = "过关失败";
                do_玩家过关失败提示("失败");
            }
        } else if (do_当前关卡是否通过(score)) {
            if (_mission.游戏类型 != enum_游戏类型.语音识别) do_显示当前关卡分数(score);
            yield return new WaitForSeconds(2);
            do_进行下一关提示();
        } else {
            if (_mission.游戏类型 != enum_游戏类型.语音识别) do_显示当前关卡分数(score);
            // A failure returns the state to 调试 so the player can keep adjusting.
            en_游戏状态 = enum_游戏状态.调试;
        }
    }


    /// <summary>
    /// 过关弹窗操作时（继续游戏、重新玩）
    /// </summary>
    /// <returns></returns>
    IEnumerator GuanKaPass_Box(bool isNext, GameObject btn) {
        // All click handlers in the dialog are cleared first, so a second click cannot start a
        // second transition.
        UIPanel panel = btn.transform.parent.GetComponent<UIPanel>();
        foreach (var l in panel.GetComponentsInChildren<UIEventListener>()) l.onClick = null;
        DOTween.To(
            getter: () => { return panel.alpha; },
            setter: x => panel.alpha = x,
           0, 0.4f).SetEase(Ease.InQuad);

        GameObject camera = GameObject.Find("UI Root/Camera");
        if (camera != null) {
            // Blur steps down one level every 0.2 s and then turns off; 4 iterations take 0.8 s.
            int size = camera.GetComponent<MyDepthOfField>().BlurIterations;
            for (int i = size; i > 0; i--) {
                camera.GetComponent<MyDepthOfField>().BlurIterations = i;
                camera.GetComponent<MyDepthOfField>().BlurSpreadSize = i;
                yield return new WaitForSeconds(.2f);
            }
            camera.GetComponent<MyDepthOfField>().enabled = false;
        }
        // The level advances or reloads only after the dialog fade has had time to finish.
        yield return new WaitForSeconds(0.4f);
        if (isNext) {
            do_当前关卡通过();
        } else {
            do_关卡重新加载();
        }

        // The dialog is removed after the chosen action has run.
        Destroy(btn.transform.parent.gameObject);
    }

    /// <summary>
    /// 当前关卡通过动画
    /// </summary>
    /// <returns></returns>
    IEnumerator do_当前关卡通过动画() {
        // There are three ways out. With an Order marker and no move distance, the ship flies to
        // the marker, shrinks and fades with the level, and this level is destroyed 3 s after the
        // next one spawns. Without a marker the next level spawns at once. Otherwise the next
        // level is placed half a screen or one screen to the right.
        if (_order != null && _mission.移动距离 == 0) {
            // Makes the next level's Start take the fade-in entry.
            UFO._is_移动动画 = true;
            _order.transform.parent = _btn_飞船.transform.parent;
            Vector3 orderPos = _order.localPosition;
            Destroy(_order.gameObject);
            _btn_飞船.transform.DOLocalMove(orderPos, 2f);
            _btn_飞船.transform.DOScale(new Vector3(0.5f, 0.5f, 1f), 2f);
            yield return new WaitForSeconds(2f);
            var sprite = _btn_飞船.GetComponentInChildren<SpriteRenderer>();
            DOTween.To(
                    getter: () => { Color c = new Color(1, 1, 1, 1); sprite.color = c; return c; },
                    setter: x => sprite.color = x,
                    new Color(1, 1, 1, 0), 1f).SetEase(Ease.InQuad);
            DOTween.To(
               getter: () => { return _pic.alpha = 1; },
               setter: x => _pic.alpha = x,
               0, 3).SetEase(Ease.InQuad);

            SpriteRenderer[] sprites = _pic.GetComponentsInChildren<SpriteRenderer>();
            if (sprites != null && sprites.Length > 0) {
                for (int i = 0; i < sprites.Length; i++) {
                    var r = sprites[i];
                    DOTween.To(
                        getter: () => { Color c = new Color(1, 1, 1, 1); r.color = c; return c; },
                        setter: x => r.color = x,
                        new Color(0, 0, 0, 0), 3).SetEase(Ease.InQuad);
                }
            }
            yield return new WaitForSeconds(1f);
            
            _btn_飞船.SetActive(false);
            do_创建下一关场景(MainMgr.mission, MainMgr._Mgr.transform);
            yield return new WaitForSeconds(3);
            GameObject.Destroy(_trans.gameObject);


        } else if (_order == null && _mission.移动距离 == 0) {
            UFO._is_移动动画 = true;
            GameObject go = do_创建下一关场景(MainMgr.mission, MainMgr._Mgr.transform);
            // A zero makes the next level's entry fade instant, as do_场景开始动画 explains.
            go.GetComponent<GuanKaBase>()._time_切换场景 = 0;
            GameObject.Destroy(transform.gameObject);

        } else {

            // The ship's particles drift left while the camera pans to the new level.
            _btn_飞船.GetComponentInChildren<EllipsoidParticleEmitter>().localVelocity = new Vector3(-0.2f, 0, 0f);
            // 当前关卡向左移动半屏，生成的新场景
            if (_mission.移动距离 == 0.5f) {
                GameObject go = do_创建下一关场景(MainMgr.mission, MainMgr._Mgr.transform);
                // Matches the x == width/2 branch in the next level's Animation_移动; this level is
                // removed after its 3 s pan.
                go.transform.localPosition = new Vector3(width / 2, 0, 0);
                GameObject.Destroy(_trans.gameObject, 3);
                if (_mission.序号 == 4) {
                    GameObject.Destroy(transform.gameObject);
                }
            }

            // 当前关卡向左移动一个屏的宽度，生成的新场景
            if (_mission.移动距离 == 1) {
                GameObject go = do_创建下一关场景(MainMgr.mission, MainMgr._Mgr.transform);
                go.transform.localPosition = new Vector3(width, 0, 0);
                // Matches the 6 s pan for a full-screen offset.
                GameObject.Destroy(_trans.gameObject, 6);
            }
        }
    }
    /// <summary>
    /// 所有关卡结束动画
    /// </summary>
    /// <returns></returns>
    IEnumerator do_所有关卡结束动画() {
        // 发出音乐
        _sourceObj.clip = common.get_本地声音("bg_end");
        // The ending music plays on the listen button's source; wait_关卡重新加载 later fades its
        // volume.
        _sourceObj.Play();
        _btn_飞船.SetActive(false);

        // A black backdrop is created before the ending frames.
        GameObject blankRect = common.get_创建预制体(
            "prefab/Texture", MainMgr._Mgr.transform);
        blankRect.GetComponent<UITexture>().mainTexture =
            common.get_本地图片("Image/动画效果/黑幕");
        DOTween.To(
            getter: () => { return _pic.alpha = 1; },
            setter: x => _pic.alpha = x,
           0, time_停留时间).SetEase(Ease.InQuad);

        // 图片张数
        int count_帧数 = 27;
        // Only odd frames are loaded (1, 3, …, 27), which is 14 images. Each fades in for
        // time_渐变时间 and then holds for time_停留时间.
        for (int i = 1; i <= count_帧数; i++) {
            if (i % 2 != 0) {
                GameObject go = common.get_创建预制体(
                    "prefab/Texture", MainMgr._Mgr.transform);
                go.name = i.ToString();
                if (i < count_帧数) {
                    // Earlier frames sit at depth 9, above the last frame at depth 8. The last
                    // frame also sets time_渐变时间 to 1 s for the waits that follow.
                    go.GetComponent<UIWidget>().depth = 9;
                } else {
                    go.GetComponent<UIWidget>().depth = 8;
                    time_渐变时间 = 1.0f;
                }
                UITexture texture = go.GetComponent<UITexture>();
                texture.mainTexture = common.get_本地图片("Image/动画效果/" + i);
                // The first frame appears at full alpha right away.
                if (i != 1) {// 第一张不用透明度动画了
                    DOTween.To(
                        getter: () => { return texture.alpha = 0; },
                        setter: x => texture.alpha = x,
                        1, time_渐变时间).SetEase(Ease.InQuad);
                }
                yield return new WaitForSeconds(time_渐变时间 + time_停留时间);
                // 播放灯光动画
                if (i == 23) {
                    // 播放灯光动画
                    GameObject lightTX = common.get_创建预制体(
                        "SpecialEffects/Light2", MainMgr._Mgr.transform);
                    // At frame 23 a light effect shows for 0.5 + 1×2 = 2.5 s before the sequence
                    // continues.
                    lightTX.transform.localPosition = new Vector3(160, -70, 0);
                    yield return new WaitForSeconds(time_渐变时间 + time_停留时间 * 2);
                    GameObject.Destroy(lightTX);
                }
                // Frames below 25 fade out and are destroyed. Frames 25 and 27 stay on screen, and
                // wait_关卡重新加载 later finds them by name.
                if (i < count_帧数 - 2) {
                    DOTween.To(
                        getter: () => { return texture.alpha = 1; },
                        setter: x => texture.alpha = x,
                        0, time_渐变时间).SetEase(Ease.InQuad);
                    GameObject.Destroy(go, time_渐变时间);
                }
            }
        }
        yield return new WaitForSeconds(time_渐变时间);
        var gameOver = common.get_创建预制体("prefab/Box/About", MainMgr._Mgr.transform);
        yield return new WaitForSeconds(3);
        // The About box can be clicked only 3 s after it appears.
        gameOver.GetComponent<BoxCollider2D>().enabled = true;
        UIEventListener.Get(gameOver).onClick = onclick_backLogin;
    }

    IEnumerator wait_关卡重新加载() {
        // 还原睡眠图片
        UITexture sprite1 = MainMgr._Mgr.transform.Find("25").GetComponent<UITexture>();
        UITexture sprite2 = MainMgr._Mgr.transform.Find("27").GetComponent<UITexture>();
        DOTween.To(
                    getter: () => { return sprite1.alpha; },
                    setter: x => sprite1.alpha = x,
                    0, 2f);
        DOTween.To(
                    getter: () => { return sprite2.alpha; },
                    setter: x => sprite2.alpha = x,
                    0, 2f);
        DOTween.To(
                    getter: () => { return _sourceObj.volume; },
                    setter: x => _sourceObj.volume = x,
                    0, 2f);
        yield return new WaitForSeconds(2f);
        UnityEngine.SceneManagement.SceneManager.LoadScene("Login");
    }
}
