/*
 * Builds the tone-editing widgets (frequency sliders, piano keys, line handles and icons) from
 * prefabs. It wires their NGUI events to handlers that set slider values, move points on a shared
 * LineRenderer or play sounds through MainMgr._audioSource. The static _soundlist holds the
 * sliders in order, and a slider's index in it serves as its x for interpolation. Update clears
 * pos on mouse release so each drag starts a fresh run, and creat_Line must run before any line
 * handle is dragged.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoundBase : MonoBehaviour
{
    public static bool _is调整频率 = true;
    public static List<GameObject> _soundlist = new List<GameObject>();
    private Vector3 pos;
    private bool _is鼠标按下;
    public static LineRenderer line;
    void Update() {
        if (Input.GetMouseButtonDown(0))
        {
            _is鼠标按下 = true;
        }
        if (Input.GetMouseButtonUp(0))
        {
            _is鼠标按下 = false;
            // Zero means there is no previous drag point, so the next DragOver interpolates from
            // its own point only.
            pos = new Vector3();
        }
    }

    public void creat_Line()
    {
        line = new GameObject().AddComponent<LineRenderer>();
        line.gameObject.AddComponent<UISprite>();
        // There is one vertex per 单音数量. The cast throws InvalidCastException if MainMgr.mission is
        // another type.
        line.positionCount = ((mission_调频率和弹琴)MainMgr.mission).单音数量;
        line.transform.localPosition = Vector3.zero;
        line.material = (Material)(Instantiate(Resources.Load("Material")));
        line.sharedMaterial.renderQueue = 4000;
        line.useWorldSpace = false;
        line.startColor = Color.yellow;
        line.endColor = Color.yellow;
        line.startWidth = 0.02f;
        line.endWidth = 0.02f;
    }

    public GameObject soundAdd( Transform trans  )
    {
        GameObject go = common.get_创建预制体("prefab/ToneObject/soundSlider2", trans);
        UIEventListener.Get(go).onDragOver = DragOver;
        UIEventListener.Get(go).onClick = onclick_频率;
        return go;
    }

    public GameObject pianoAdd(Transform trans, string str = "")
    {
        GameObject go = common.get_创建预制体("prefab/ToneObject/painoSlider", trans);
        // The range 10 to 10 always yields 10, so every key gets the sprite 音符10.
        go.GetComponentsInChildren<UISprite>()[1].spriteName = "音符" + common.get_rnd_含前后值(10, 10);
        // An empty str wires synthesized tones (OnPress), and any other value wires sampled piano
        // clips (onPress_多音琴).
        if (str == string.Empty)
        {
            UIEventListener.Get(go).onPress = OnPress;
        }
        else
        {
            UIEventListener.Get(go).onPress = onPress_多音琴;
        }
        return go;
    }
    public GameObject lineAdd(Transform trans)
    {
        GameObject go = common.get_创建预制体("prefab/ToneObject/LineSlider", trans);
        UISprite sprite = go.GetComponentInChildren<UISprite>();
        UIEventListener.Get(sprite.gameObject).onDragOver = DragOverPinLv;
        UIEventListener.Get(sprite.gameObject).onClick = DragOverPinLv;
        return go;
    }
    public GameObject IconAdd(Transform trans)
    {
        return common.get_创建预制体("prefab/ToneObject/Icon", trans);
    }
    private void onPress_多音琴(GameObject go, bool bpress)
    {
        if (!bpress)
        {
            MainMgr._guanKaBase.do_关闭当前关卡所有声音();
            // The label names the clip piano/<n>, and get_本地声音 returns null for n outside 4 to 39.
            AudioClip clip = common.get_本地声音("piano/" + go.GetComponentInChildren<UILabel>().text);
            MainMgr._audioSource.clip = clip;
            MainMgr._audioSource.Play();
        }
        go.transform.Find("bg").GetComponent<UISprite>().enabled = bpress;
    }
    private void OnPress(GameObject go, bool bpress)
    {
        if (!bpress)
        {
            // On release, the label is read as a tone number (0 if it is not an integer) and
            // turned into a frequency with do_音调转频率.
            int[] i_rate = new int[] { do_音调转频率(common.get_int(go.GetComponentInChildren<UILabel>().text)) };
            MainMgr._guanKaBase.do_关闭当前关卡所有声音();
            AudioClip clip = MakeSound.getClip_弹琴(i_rate, null, 0.5f, 1);
            MainMgr._audioSource.clip = clip;
            MainMgr._audioSource.Play();
        }
        go.transform.Find("bg").GetComponent<UISprite>().enabled = bpress;
    }

    private void DragOver(GameObject go)
    {
        if (go.name == "bg")
        {
            return;
        }
        // Gets the mouse position in the slider's parent space. The widget's width serves as the
        // span and the thumb's local x as the thumb's position; within one unit of it, y snaps to
        // the thumb.
        float y = go.transform.parent.transform.InverseTransformPoint(MainMgr._camera.ScreenToWorldPoint(Input.mousePosition)).y;
        float height = go.GetComponent<UIWidget>().width;
        Transform trans;
        if (_is调整频率)
        {
            trans = go.transform.Find("Thumb1");
        }
        else
        {
            trans = go.transform.Find("Thumb2");
        }

        float sliderY = trans.localPosition.x;
        float delta = sliderY > y  ? sliderY - y : y- sliderY ;
        if (delta < 1)
        {
            y = sliderY;
        }
        List<Vector3> l_point;
        Vector3 point = new Vector3();
        point.x = _soundlist.IndexOf(go);
        // Maps a centred coordinate to the range 0 to 1. For example, with a span of 200, y = 50
        // gives 0.75 and y = -100 gives 0.
        point.y = 0.5f + y / height;
        // A stored point at index 0 with value 0 also equals zero and counts as no point.
        // Otherwise every slider the pointer skipped between two drag events gets an interpolated
        // value.
        if (pos != Vector3.zero)
        {
            l_point =  do_插值计算(pos, point);
        }
        else
        {
            l_point = do_插值计算(point, point);
        }
        for (int i = 0; i < l_point.Count; i++)
        {
            GameObject gameobject = _soundlist[(int)l_point[i].x];
            gameobject.GetComponent<UISlider>().value = l_point[i].y;
        }
        pos.x = _soundlist.IndexOf(go);
        pos.y = go.GetComponent<UISlider>().value;
    }

    private void DragOverPinLv(GameObject go)
    {
        // The event comes from the child sprite. Its parent is the handle, whose name, parsed as
        // an integer, picks the line vertex.
        go = go.transform.parent.gameObject;
        float x = go.transform.localPosition.x;
        float y = go.transform.parent.transform.InverseTransformPoint(MainMgr._camera.ScreenToWorldPoint(Input.mousePosition)).y;
        Vector3 point = new Vector3(x,y,0);
        line.SetPosition(common.get_int(go.name), point);
        go.GetComponentInChildren<UILabel>().text = do_line_转换音调(point.y,go).ToString();
    }

    private void onclick_频率(GameObject go)
    {
        float y = go.transform.parent.transform.InverseTransformPoint(MainMgr._camera.ScreenToWorldPoint(Input.mousePosition)).y;
        float height = go.GetComponent<UIWidget>().width;
        go.GetComponent<UISlider>().value = 0.5f + y / height;
    }

    private int do_line_转换音调( float tone , GameObject go)
    {
        float height = go.GetComponentInChildren<UISprite>().height;
        // Example: with 频率起点 1, 频率终点 12 and height 100, tone 0 gives rate 0.5, (int)(0.5*12) = 6,
        // so the result is 7. Tone 50 gives 13.
        float rate = tone / height  + 0.5f;

        mission_调频率和弹琴 mission = (mission_调频率和弹琴)MainMgr.mission;
        return (int)(rate*(( mission.频率终点 - mission.频率起点) + 1)) + mission.频率起点;
    }

    /// <summary>
    /// Returns points on the straight line between p1 and p2 at every integer x strictly between
    /// them, in either direction, followed by p1 and p2.
    /// </summary>
    public static List<Vector3> do_插值计算( Vector3 p1, Vector3 p2)
    {
        List<Vector3> l_point = new List<Vector3>();
        float x1 = p1.x;
        float x2 = p2.x;
        float y1 = p1.y;
        float y2 = p2.y;
        if ((x2 - x1) > 1)
        {
            for (int i = ((int)x1) + 1; i < x2; i++)
            {
                // Example: p1 (2, 0.2) and p2 (5, 0.8) give (3, 0.4) and (4, 0.6), then p1 and p2.
                // Adjacent or equal x values give only p1 and p2.
                float n = ((y2 - y1) / (x2 - x1)) * (i - x1) + y1;
                Vector3 point = new Vector3(i, n, 0);
                l_point.Add(point);
            }
        }
        if ((x1 - x2) > 1)
        {
            for (int i = ((int)x2) + 1; i < x1; i++)
            {
                float n = ((y1 - y2) / (x1 - x2)) * (i - x2) + y2;
                Vector3 point = new Vector3(i, n, 0);
                l_point.Add(point);
            }
        }
        l_point.Add(p1);
        l_point.Add(p2);
        return l_point;
    }

    public static int[] do_音调转频率(int[] i_tone)
    {
        int[] i_rate = new int[i_tone.Length];
        for (int i = 0; i < i_rate.Length; i++)
        {
            i_rate[i] = do_音调转频率(i_tone[i]);
        }
        return i_rate;
    }

    public static int do_音调转频率(int tone)
    {
        // Each step above tone 1 multiplies 110 by 2^(1/12), and the result is truncated, so tone
        // 2 gives 116. Tone 1 gives 110, tone 0 gives 0, and negative tones scale 110 linearly.
        float a = (float)System.Math.Pow(2, 0.0833333333333333);
        float pitch = 110;
        if (tone <= 1)
        {
            return ((int)pitch ) * tone;
        }
        for (int i = 0; i < (tone -1); i++)
        {
            pitch = pitch * a;
        }
        return (int)pitch;
    }
    public static void set_Rate(float 起始值, float 终值, int 步长 = 1)
    {
        // Lowers the start by one before computing. n is 终值 rounded down to a multiple of 步长.
        起始值--;
        if (_soundlist == null || _soundlist.Count < 1)
        {
            return;
        }
        int n = (int)终值 - ((int)终值 % 步长);
        // Example: 起始值 1, 终值 10 and 步长 3 give start 0, n 9 and steps 4, so the labels read 9, 6,
        // 3, 0 as the slider goes from 0 to 1. 步长 0 throws DivideByZeroException.
        int steps = (int)(n - 起始值) / 步长 + 1;

        for (int i = 0; i < _soundlist.Count; i++)
        {
            _soundlist[i].GetComponentInChildren<MyLable>()._起始值 = 起始值;
            _soundlist[i].GetComponentInChildren<MyLable>()._终值 = n;
            _soundlist[i].GetComponent<UISlider>().numberOfSteps = steps;
        }
        
    }
}
