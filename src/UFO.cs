/*
 * Drives the title screen and the transition into a level. Awake wires the buttons and starts an
 * intro that scales the earth and sky, then fades in the button grid. Start reloads saved scores
 * through Configure: if level 1's score is negative it starts level 1 at once, otherwise it builds
 * a scrolling grid of level icons showing stars or a locked look. Starting a level stores its data
 * in MainMgr and runs a zoom coroutine that creates the level scene midway through do_跳过动画, which
 * the skip button also calls, guarded so the scene is created once. Clicking the sky closes the
 * icon list or the about panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;


public class UFO : MonoBehaviour
{

    public GameObject ufo;
    public GameObject earth;
    public GameObject sky;
    public GameObject space;
    public GameObject Mgr;
    public GameObject _btn_跳过开场动画;
    public GameObject _btn_开始游戏;
    public GameObject _btn_关于;
    public GameObject _btnGrid;
    public GameObject _starsTX;

    public static bool _is_登录状态 = true;
    public static bool _is_移动动画;

    /// <summary>
    /// Holds whichever sequence, intro or level zoom, is current, so the skip handler can kill it.
    /// </summary>
    Sequence s;
    Vector3 ufoStart;
    public static Vector3 ufoEnd;
    /// <summary>
    /// Set only when a level starts; the skip handler stops it.
    /// </summary>
    Coroutine coroutine;


    void Awake()
    {
        UIEventListener.Get(_btn_开始游戏).onClick = onclick_新游戏;
        UIEventListener.Get(_btn_跳过开场动画).onClick = onclick_跳过开场动画;
        UIEventListener.Get(_btn_关于).onClick = onclick_关于;
        UIEventListener.Get(sky).onClick = onclick_返回;
        _btn_跳过开场动画.SetActive(false);
        StartCoroutine(do_开场动画());
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.A))//调试用
        {
            onclick_跳过开场动画(null);
        }
    }

    /// <summary>
    /// 点击==开始==开始生成关卡图标
    /// </summary>
    void onclick_新游戏(GameObject btn)
    {
        _btn_开始游戏.GetComponent<BoxCollider2D>().enabled = false;
        _btn_关于.GetComponent<BoxCollider2D>().enabled = false;
        Configure.ReadAll();
        Debug.Log(Configure._dict.Count);
        // A negative score marks a level as not passed (see creat_关卡图标), so a player who has not
        // passed level 1 goes straight into it.
        if (Configure._dict[1] < 0)
        {
            do_开始游戏(1);
        }
        else
        {
            creat_关卡图标();
        }
    }
    /// <summary>
    /// 点击关卡图标开始游戏
    /// </summary>
    void onclick_选择关卡(GameObject btn)
    {
        // Icons are named with their level number in creat_关卡图标.
        do_开始游戏(common.get_int(btn.name));
    }

    void onclick_跳过开场动画(GameObject btn)
    {
        // Stops the running sequence without jumping to its end, then puts every object directly
        // into its final state instead of tweening there.
        s.Kill(false);
        StopCoroutine(coroutine);
        ufo.transform.localPosition = MainMgr.mission.停留点;
        space.transform.localPosition = new Vector3(-350, 280, 0);
        earth.GetComponent<UITexture>().alpha = 0;
        ufo.transform.localScale = Vector3.one;
        UITexture _sky = sky.GetComponent<UITexture>();
        // The getter sets alpha to 1 whenever it is read, so the fade always starts from fully
        // opaque and runs to 0 over 3 seconds.
        DOTween.To(() => _sky.alpha = 1f, x => _sky.alpha = x, 0, 3).SetEase(Ease.InQuad);
        do_跳过动画(MainMgr._当前关卡序号.ToString());

        _btn_跳过开场动画.SetActive(false);
        MainMgr._audioSource.clip = null;
        MainMgr._audioSource.loop = false;
        MainMgr._audioSource.volume = 1;


    }
    /// <summary>
    /// 返回选关画面
    /// </summary>
    void onclick_返回(GameObject btn)
    {
        // Handles two cases: if the icon list exists, it is destroyed and the buttons' colliders
        // are re-enabled; if the about panel exists, the buttons are shown again and the panel is
        // destroyed.
        _btnGrid.SetActive(true);
        sky.GetComponent<BoxCollider2D>().enabled = false;
        Transform _tr = _btnGrid.transform.parent.Find("scorllView");
        if (_tr != null)
        {
            //显示开始按钮
            _btn_开始游戏.GetComponent<BoxCollider2D>().enabled = true;
            _btn_关于.GetComponent<BoxCollider2D>().enabled = true;
            common.ChangeObjectsToGray(sky, false);
            Destroy(_tr.gameObject);
        }
        Transform _tr2 = Mgr.transform.Find("about");
        if (_tr2 != null)
        {
            //显示开始按钮
            _btn_开始游戏.SetActive(true);
            _btn_关于.SetActive(true);
            Destroy(_tr2.gameObject);
        }

    }

    void onclick_关于(GameObject btn)
    {
        _btn_开始游戏.SetActive(false);
        _btn_关于.SetActive(false);
        sky.GetComponent<BoxCollider2D>().enabled = true;
        GameObject _go = common.get_创建预制体("prefab/Box/About", Mgr.transform);
        // Named so onclick_返回 can find it; clicking the panel itself also destroys it.
        _go.name = "about";
        UIEventListener.Get(_go).onClick = common.do_销毁物体;
    }

    #region 动画

    /// <summary>
    /// 开始动画
    /// </summary>
    IEnumerator do_开场动画()
    {
        // Scales earth and sky to 1.2 over one second, then shows the grid, moves the ufo up one
        // level in the hierarchy and fades the grid in over 2 seconds.
        ufoStart = ufo.transform.localPosition;
        ufoEnd = new Vector3(150, 250, 0);
        s = DOTween.Sequence();
        s.Insert(0, earth.transform.DOScale(new Vector3(1.2f, 1.2f, 1.2f), 1));
        s.Insert(0, sky.transform.DOScale(new Vector3(1.2f, 1.2f, 1.2f), 1));
        yield return new WaitForSeconds(1);
        _btnGrid.SetActive(true);
        ufo.transform.parent = ufo.transform.parent.parent.transform;
        UISprite _sprite = _btnGrid.GetComponent<UISprite>();
        DOTween.To(() => _sprite.alpha = 0f, x => _sprite.alpha = x, 1, 2).SetEase(Ease.InQuad);

    }


    /// <summary>
    /// 开始关卡的动画 open
    /// </summary>
    IEnumerator do_开始关卡动画()
    {
        Transform _tr = _btnGrid.transform.parent.Find("scorllView");
        if (_tr != null)
        {
            UIPanel _gkPanel = _tr.GetComponent<UIPanel>();
            // Fades the icon list out over 0.5 seconds before destroying it.
            DOTween.To(() => _gkPanel.alpha = 1f, x => _gkPanel.alpha = x, 0, 0.5f).SetEase(Ease.InQuad);
            yield return new WaitForSeconds(0.5f);
            Destroy(_tr.gameObject);
        }
        earth.GetComponent<UITexture>().enabled = true;
        s = DOTween.Sequence();
        // On an empty sequence Append starts at time 0, so the 5-second fade of the music runs
        // alongside the 3-second zoom and moves.
        s.Append(DOTween.To(() => MainMgr._audioSource.volume, x => MainMgr._audioSource.volume = x, 0, 5));
        s.Insert(0, earth.transform.DOScale(new Vector3(2f, 2f, 2f), 3));
        s.Insert(0, sky.transform.DOScale(new Vector3(2f, 2f, 2f), 3));
        s.Insert(0, ufo.transform.DOLocalMove(new Vector3(150, 0, 0), 3));
        s.Insert(0, space.transform.DOLocalMove(new Vector3(-350, 280, 0), 3));
        yield return new WaitForSeconds(3);


        // The level scene is created 3 seconds in, before the shrink and fade that follow.
        do_跳过动画(MainMgr._当前关卡序号.ToString());

        ufo.transform.DOScale(Vector3.one, 3);
        earth.transform.DOScale(Vector3.one * 4, 3);
        sky.transform.DOScale(Vector3.one * 3, 3);

        UITexture _earth = earth.GetComponent<UITexture>();
        DOTween.To(() => _earth.alpha = 1f, x => _earth.alpha = x, 0, 3);
        UITexture _sky = sky.GetComponent<UITexture>();
        DOTween.To(() => _sky.alpha = 1f, x => _sky.alpha = x, 0, 3);
        yield return new WaitForSeconds(3);
        sky.SetActive(false);

        ufo.transform.DOLocalMove(MainMgr.mission.停留点, 1);
        MainMgr._audioSource.clip = null;
        MainMgr._audioSource.loop = false;
        MainMgr._audioSource.volume = 1;

    }

    //是否重复创建
    private bool _isCreat;
    /// <summary>
    /// 经过这个动画后  创建下一关
    /// </summary>
    void do_跳过动画(string str)
    {
        // Whichever caller comes first, the zoom or the skip, creates the scene; later calls
        // return here, and nothing in this class resets the flag.
        if (_isCreat)
            return;

        _btn_跳过开场动画.SetActive(false);
        _isCreat = true;

        _is_移动动画 = true;
        GuanKaBase.do_创建下一关场景(MainMgr.mission, Mgr.transform);
    }



    #endregion




    #region 关卡图标
    void creat_关卡图标()
    {
        _btnGrid.SetActive(false);
        sky.GetComponent<BoxCollider2D>().enabled = true;
        GameObject _go = common.get_创建预制体("prefab/GuanKaIcon", _btnGrid.transform.parent);
        _go.name = "scorllView";
        GameObject _bg = _go.transform.Find("Scroll View/bg").gameObject;

        UIEventListener.Get(_bg).onClick = onclick_返回;
        UIGrid _grid = _go.GetComponentInChildren<UIGrid>();

        // Starts at 1 and stops one short of Count, so with the 21 entries in mission_datas icons
        // 1 to 20 are built.
        for (int i = 1; i < mission_datas.dict.Count; i++)
        {
            GameObject _go_类别图标 = common.get_创建预制体("prefab/Image", _grid.transform);
            _go_类别图标.name = i.ToString();
            _go_类别图标.GetComponent<UISprite>().spriteName = mission_datas.dict[i].图案;
            // GetComponentsInChildren lists the icon's own sprite first, so [1] and [2] are the
            // tens and units digits: level 14 shows "1" and "4", while level 7 shows "7" in [2]
            // and hides [1].
            if (i >= 10)
            {
                _go_类别图标.GetComponentsInChildren<UISprite>()[1].spriteName = (i / 10).ToString();
                _go_类别图标.GetComponentsInChildren<UISprite>()[2].spriteName = (i % 10).ToString();
            }
            else
            {
                _go_类别图标.GetComponentsInChildren<UISprite>()[2].spriteName = i.ToString();
                _go_类别图标.GetComponentsInChildren<UISprite>()[1].enabled = false;
            }







            Transform _tr_star = _go_类别图标.transform.Find("grid");
            // A negative score means locked, 0 means passed with no stars, and n lights Stars_1
            // through Stars_n; only passed icons get a click handler.
            int n_过关分数 = Configure._dict[i];
            //说明通过
            if (n_过关分数 >= 0)
            {
                if (n_过关分数 > 0)
                {
                    //亮星星，并且重新排序
                    for (int j = 1; j <= n_过关分数; j++)
                    {
                        GameObject _go_星星 = _tr_star.transform.Find("Stars_" + j).gameObject;
                        _go_星星.GetComponent<UITexture>().enabled = true;
                    }
                    do_过关星星排序(_tr_star.gameObject);
                }
                UIEventListener.Get(_go_类别图标).onClick = onclick_选择关卡;
            }
            else
            {
                _tr_star.gameObject.SetActive(false);
                Transform _tr = _go_类别图标.transform.Find("noPass");
                if (_tr != null)
                {
                    _tr.gameObject.SetActive(true);
                }
                _go_类别图标.GetComponent<UISprite>().color = new Color(0, 255, 255);
            }



        }
    }

    public void do_过关星星排序(GameObject go)
    {
        float _f_父节点的长度 = go.GetComponent<UIWidget>().width;//父节点长度
        int _n_子节点数量 = go.transform.childCount;
        int _count = 1;
        foreach (Transform _t in go.transform)
        {
            // Spaces every child evenly across the parent's width: child k sits at -W/2 +
            // W/(N+1)*k, so with W = 120 and N = 3 the children land at -30, 0 and 30.
            _t.localPosition = new Vector3((-_f_父节点的长度 / 2) + (_f_父节点的长度 / (_n_子节点数量 + 1)) * _count, 0, 0);
            _count++;
        }
    }



    #endregion



    #region 增加开始游戏和本身游戏的

    /// <summary>
    /// 选择关卡后开始游戏
    /// </summary>
    void do_开始游戏(int i_关卡序号)
    {
        common.ChangeObjectsToGray(sky, false);
        _btnGrid.SetActive(false);
        if (MainMgr._is调试状态)
            _btn_跳过开场动画.SetActive(true);

        _starsTX.SetActive(false);

        sky.GetComponent<BoxCollider2D>().enabled = false;
        // Must run before the coroutine, because the zoom and do_跳过动画 read MainMgr.mission and the
        // current level index.
        MainMgr.set_初始化游戏数据(i_关卡序号);
        //开启动画
        coroutine = StartCoroutine(do_开始关卡动画());
    }
    #endregion


}
