// Stand-in for the Unity scenes of the tools: the player builds DevelopRate, LineMgr, PainoLop and SoundTest
// in code, with the objects their classes' fields name, wired in.
using UnityEngine;
using UnityEngine.SceneManagement;

public static partial class Player
{
    static partial void ToolScenes()
    {
        // Unity's SceneManager has no such table; it loads scenes from scene assets listed in the
        // build.
        SceneManager.builders["DevelopRate"] = DevelopRateScene;
        SceneManager.builders["LineMgr"] = LineMgrScene;
        SceneManager.builders["PainoLop"] = PainoLopScene;
        SceneManager.builders["SoundTest"] = SoundTestScene;
    }

    /// <summary>UI Root with its camera and Mgr holding these components and an AudioSource.</summary>
    static GameObject ToolRoot(out Camera camera, params System.Type[] mgr)
    {
        var root = Make("UI Root", null);
        root.transform.localScale = Vector3.one * (2f / Screen.height);
        camera = Make("Camera", root, typeof(Camera)).GetComponent<Camera>();
        return Make("Mgr", root, mgr);
    }

    static UILabel Label(string name, GameObject parent, string text)
    {
        var l = Make(name, parent, typeof(UILabel)).GetComponent<UILabel>();
        l.text = text;
        return l;
    }

    /// <summary>A slider's label: MyLable shows from + (to - from) * value, here set to show `shown`.</summary>
    static GameObject Lable(UISlider s, string name, float from, float to, float shown)
    {
        var my = Make(name, s.gameObject, typeof(UILabel), typeof(MyLable)).GetComponent<MyLable>();
        my._起始值 = to; my._终值 = from;
        s.onChange.Add(new EventDelegate(my, "do_改变"));
        s.numberOfSteps = (int)Mathf.Abs(to - from) + 1;
        s.value = (shown - from) / (to - from);
        return my.gameObject;
    }

    static UISlider Slider(string name, GameObject parent, float from, float to, float shown)
    {
        var s = Make(name, parent, typeof(UISlider), typeof(UISprite)).GetComponent<UISlider>();
        Lable(s, "Label", from, to, shown);
        return s;
    }

    /// <summary>MySlider with its two UISliders: the first moves Thumb1 and Label1, the second Thumb2 and Label2.</summary>
    static GameObject Range(GameObject parent, float from, float to, float shown1, float shown2)
    {
        var r = Make("频率范围", parent, typeof(UIWidget), typeof(UISlider), typeof(UISlider)).AddComponent<MySlider>();
        var bars = r.GetComponents<UISlider>();
        bars[0].thumb = (r._Thumb1 = Make("Thumb1", r.gameObject, typeof(UISprite))).transform;
        bars[1].thumb = (r._Thumb2 = Make("Thumb2", r.gameObject, typeof(UISprite))).transform;
        r._Lable1 = Lable(bars[0], "Label1", from, to, shown1);
        r._Lable2 = Lable(bars[1], "Label2", from, to, shown2);
        bars[1].enabled = false;
        return r.gameObject;
    }

    /// <summary>A button whose last child sprite marks it chosen.</summary>
    static GameObject Button(string name, GameObject parent, int marks = 0, bool on = false)
    {
        var b = Make(name, parent, typeof(UISprite), typeof(BoxCollider2D));
        for (int i = 1; i <= marks; i++) Make(i == marks ? "on" : "bg", b, typeof(UISprite));
        if (marks > 0) b.transform.Find("on").GetComponent<UISprite>().enabled = on;
        return b;
    }

    static void DevelopRateScene()
    {
        var mgr = ToolRoot(out var camera, typeof(SoundBase), typeof(AudioSource));
        var root = mgr.transform.parent.gameObject;
        var d = mgr.AddComponent<DevelopRate>();
        d.mgr = mgr; d._source = mgr.GetComponent<AudioSource>(); d._camera = camera;
        d.btn = Button("play", root);
        d.save = Button("save", root);
        d._循环次数 = Label("循环次数", root, "1");
        d._时长 = Label("时长", root, "0.3");
        d._单音数量 = Slider("单音数量", root, 1, 21, 5).gameObject;
        var step = Make("步长", root).AddComponent<StepSize>();
        step._步长_Lable = d._频率步长 = Label("Label", step.gameObject, "1");
        step._步长_btnAdd = Button("add", step.gameObject);
        step._步长_btnDec = Button("dec", step.gameObject);
        d._频率范围 = Range(root, 1, 49, 25, 13);
        d._频率 = Button("频率", root, 1, true);
        d._音量 = Button("音量", root, 1);
        d._UISlider = Make("UISlider", root);
        d._slider_过滤值 = Slider("过滤值", root, 0, 20, 5);
        d.bg = Make("bg", root, typeof(UISprite));
    }

    static void LineMgrScene()
    {
        var bg = ToolRoot(out var camera, typeof(UISprite), typeof(AudioSource));
        var root = bg.transform.parent.gameObject;
        // Unity's Material has no constructor without arguments; a real one is made from a shader
        // or from another material.
        camera.gameObject.AddComponent<Line>().material = new Material();
        var m = bg.AddComponent<LineMgr>();
        m.bg = bg; m.source = bg.GetComponent<AudioSource>(); m._camera = camera;
        m.line = Make("line", root, typeof(LineRenderer)).GetComponent<LineRenderer>();
        m.line2 = Make("line2", root, typeof(LineRenderer)).GetComponent<LineRenderer>();
        m._UISlider = Make("UISlider", root, typeof(UIWidget));
        m._UISlider.GetComponent<UIWidget>().width = 1000;
        m._播放声音btn = Button("play", root);
        m._creatLine = Button("create", root);
        m.slider = Slider("数量", root, 0, 20, 10);
        m._时长 = Label("时长", root, "0.3").gameObject;
        m._循环次数 = Label("循环次数", root, "1").gameObject;
        m._btn_频率 = Button("频率", root, 2, true);
        m._btn_音量 = Button("音量", root, 2);
    }

    static void PainoLopScene()
    {
        var mgr = ToolRoot(out var camera, typeof(SoundBase), typeof(AudioSource));
        var root = mgr.transform.parent.gameObject;
        var p = mgr.AddComponent<PainoLop>();
        p.Mgr = mgr; p.source = mgr.GetComponent<AudioSource>(); p._camera = camera;
        p._slider_频率范围 = Range(root, 4, 39, 13, 25);
        p._slider_单音数量 = Slider("单音数量", root, 1, 21, 5).gameObject;
        p._lab_时长 = Label("时长", root, "0.5");
        p._btn_播放 = Button("play", root);
        p._btn_创建 = Button("create", root);
        p._painoRate = Make("painoRate", root, typeof(UIWidget));
        p._painoRate.GetComponent<UIWidget>().width = 1000;
        p._saveTxt = Label("saveTxt", root, "");
        p._频率播放 = Make("频率播放", root, typeof(UIToggle)).GetComponent<UIToggle>();
        p._频率播放.value = true;
        p._钢琴播放 = Make("钢琴播放", root, typeof(UIToggle)).GetComponent<UIToggle>();
    }

    static void SoundTestScene()
    {
        var root = Make("SoundTest", null);
        var a = Make("MakeSound", root, typeof(AudioSource));
        a.AddComponent<MakeSound>().source = a.GetComponent<AudioSource>();
        var b = Make("MakeSound2", root, typeof(AudioSource));
        b.AddComponent<MakeSound2>().source = b.GetComponent<AudioSource>();
        Make("CompareSound", root, typeof(AudioSource), typeof(CompareSound));
    }
}
