/*
 * Static helpers for destroying objects, graying UI, parsing comma-separated numbers, loading
 * Resources assets, spawning prefabs, drawing random ranges, playing clip sequences in a coroutine
 * and converting positions relative to the object named UI Root. Methods that take Resources paths
 * need the assets under a Resources folder. The static _timer advances only while a common
 * component exists in the scene, because its Update drives the timer.
 */
using System;
using UnityEngine;
using System.Collections;

public class common : MonoBehaviour
{
    public static void do_销毁物体(GameObject go)
    {
        Destroy(go);
    }

    public static void do_销毁子物体(GameObject go)
    {
        if (go == null)
        {
            return;
        }
        foreach (Transform child in go.transform)
        {
            // Destroy is deferred to the end of the frame, so destroying children while iterating
            // over them works.
            Destroy(child.gameObject);
        }
    }

    public static void ChangeObjectsToGray(GameObject targetObj, bool gray)    //改变物体的颜色,如果是texture，就改变它的shader
    {
        UITexture[] uittexs = targetObj.GetComponentsInChildren<UITexture>();
        for (int i = 0; i < uittexs.Length; i++)
        {
            ChangeUITextureToGray(uittexs[i], gray);
        }

        UISprite[] uisps = targetObj.GetComponentsInChildren<UISprite>();
        for (int i = 0; i < uisps.Length; i++)
        {
            ChangeUISpriteToGray(uisps[i], gray);
        }
    }
    static void ChangeUITextureToGray(UITexture texture, bool toGray) //改变UITexture的shader
    {
        Shader CurShader = null;
        if (toGray)
        {
            // Shader.Find returns null if the named shader is not included in the build.
            CurShader = Shader.Find("Unlit/GrayShader");
        }
        else
        {
            CurShader = Shader.Find("Unlit/Transparent Colored");
        }
        texture.shader = CurShader;
    }

    static void ChangeUISpriteToGray(UISprite targetSprite, bool toGray)
    {

        if (targetSprite == null)
        {
            return;
        }

        if (toGray)
        {
            // Sprites are tinted rather than reshaded: (0, 1, 1) marks gray and white restores
            // them.
            targetSprite.color = new Color(0, 1, 1);
        }
        else
        {
            targetSprite.color = new Color(1, 1, 1);
        }

    }

    public static int get_int(string str_value)
    {
        int i = 0;
        // TryParse sets i to 0 on failure, so bad or null text gives 0.
        int.TryParse(str_value, out i);
        return i;
    }

    public static float get_float(string str_value)
    {
        float i = 0;
        float.TryParse(str_value, out i);
        return i;
    }

    public static float[] do_字符串转小数数组(string str)
    {
        // Drops one trailing comma first, so "1,2," gives [1, 2]. An empty entry, as in "1,,2",
        // becomes 0.
        str = DelLastComma(str);
        string[] strs = str.Split(',');
        float[] floats = new float[strs.Length];
        for (int i = 0; i < strs.Length; i++)
        {
            floats[i] = get_float(strs[i]);
        }
        return floats;
    }

    public static int[] do_字符串转整型数组(string str)
    {
        str = DelLastComma(str);
        string[] strs = str.Split(',');
        int[] ints = new int[strs.Length];
        for (int i = 0; i < strs.Length; i++)
        {
            ints[i] = get_int(strs[i]);
        }
        return ints;
    }
    public static int[] do_字符串包含星号转整型数组(string str)
    {
        str = DelLastComma(str);
        string[] strs = str.Split(',');
        int[] ints = new int[strs.Length];
        for (int i = 0; i < strs.Length; i++)
        {
            // Keeps the part before '*', so "5*2,7" gives [5, 7].
            ints[i] = get_int(strs[i].Split('*')[0]);
        }
        return ints;
    }

    public static string DelLastComma(string str)
    {
        // An empty string throws here, since Substring gets a start of -1.
        if (str.Substring(str.Length - 1, 1) == ",")
        {
            return str.Substring(0, str.LastIndexOf(","));
        }
        return str;
    }

    /// <summary>
    /// Sorts ascending in place by insertion, and equal values keep their order.
    /// </summary>
    public static void OrderByInsert(float[] array)
    {
        for (int i = 0; i <= array.Length - 1; i++)
        {
            float value = array[i];
            int j = i;
            while (j > 0 && array[j - 1] > value)
            {
                array[j] = array[j - 1];
                j--;
            }
            array[j] = value;
        }
    }

    public static Texture2D get_本地图片(string path)
    {

        return (Texture2D)Resources.Load(path, typeof(Texture2D));
    }
    public static AudioClip get_本地声音(string name)
    {
        // Piano names must contain '/'. If the number after it is outside 4 to 39, null is
        // returned without loading anything.
        if (name.Contains("piano"))
        {
            int index = get_int(name.Split('/')[1]);
            if (index < 4 || index > 39)
            {
                return null;
            }
        }
        // Returns an instantiated copy of the clip loaded from sound/<name>.
        return (AudioClip)Instantiate(Resources.Load("sound/" + name));
    }

    public static GameObject get_创建预制体(string path, Transform trans)
    {
        GameObject go = Instantiate(Resources.Load(path)) as GameObject;
        if (trans != null)
        {
            go.transform.parent = trans.transform;
        }
        // Assigning transform.parent keeps the world placement, so local position and scale are
        // reset to put the prefab at the parent's origin at unit scale.
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;
        return go;
    }

    public static void do_播放声音(AudioSource source, AudioClip clip)
    {
        source.clip = clip;
        source.Play();
    }

    private static Timer _timer = new Timer(float.MaxValue);

    private void Update()
    {
        _timer.UpdateTimer(Time.deltaTime);
    }

    public static System.Collections.IEnumerator do_协程播放声音(AudioClip[] c_audio, float[] time, AudioSource source)
    {
        for (int i = 0; i < c_audio.Length; i++)
        {
            // Null clips are skipped with no wait, and the 0.1 s lead-in runs only when the first
            // clip is not null. time must hold at least as many entries as c_audio.
            if (c_audio[i] == null) { continue; }
            if (i == 0)
            {
                yield return new WaitForSeconds(0.1f);
            }
            do_播放声音(source, c_audio[i]);
            yield return new WaitForSeconds(time[i]);
        }
    }

    static System.Random _rnd = new System.Random();

    public static int get_rnd_含前后值(int small, int big)
    {
        // If big is int.MaxValue, big + 1 overflows to int.MinValue and Next throws.
        return _rnd.Next(small, big + 1);//include small and big
    }

    public static Vector3 get_随机位置(int x_min, int x_max, int y_min, int y_max)
    {
        int x = get_rnd_含前后值(x_min, x_max);
        int y = get_rnd_含前后值(y_min, y_max);
        return new Vector3(x, y, 0);
    }

    public static AudioClip[] get_关卡试音(string miss)
    {
        string[] miss_s = miss.Split(',');
        AudioClip[] audio_clips = new AudioClip[miss_s.Length];
        for (int i = 0; i < audio_clips.Length; i++)
        {
            string[] s = miss_s[i].Split('*');
            // A trailing comma gives an empty entry, which becomes piano/ with index 0 and
            // therefore a null clip.
            audio_clips[i] = get_本地声音("piano/" + s[0]);
        }
        return audio_clips;
    }
    public static float[] get_关卡试音时间(mission_调频率和弹琴 miss)
    {
        // The length comes from 单音数量, so 单音频率 needs at least that many comma-separated entries. An
        // entry such as "x*2" doubles 单音时长 for that entry.
        float[] time = new float[miss.单音数量];
        string[] hz = miss.单音频率.Split(',');
        for (int i = 0; i < time.Length; i++)
        {
            string[] s = hz[i].Split('*');
            if (s.Length > 1)
            {
                time[i] = miss.单音时长 * get_float(s[1]);
            }
            else
            {
                time[i] = miss.单音时长;
            }
        }
        return time;
    }
    public static Vector3 return_转换后世界坐标(Vector3 LocalPosition)
    {
        // One hidden helper object, created lazily and kept in tmpGO, is reparented under UI Root
        // on every call to convert between that root's local space and world space.
        if (tmpGO == null)
        {
            tmpGO = new GameObject();
        }
        tmpGO.transform.parent = GameObject.Find("UI Root").transform;
        tmpGO.transform.localPosition = LocalPosition;
        return tmpGO.transform.position;
    }
    public static Vector3 return_转换后坐标(Vector3 Position)
    {
        if (tmpGO == null)
        {
            tmpGO = new GameObject();
        }
        tmpGO.transform.parent = GameObject.Find("UI Root").transform;
        tmpGO.transform.position = Position;
        return tmpGO.transform.localPosition;
    }
    static GameObject tmpGO;
}
