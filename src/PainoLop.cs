/*
 * Drives a UI that lays out a row of tone objects and plays them either as synthesized sine tones
 * or as loaded piano samples. Awake hands the camera and audio source to MainMgr and wires the two
 * buttons. onclick创建 rebuilds SoundBase._soundlist and records the frequency range in mission.
 * onclick播放 reads each object's label text to build and play the tones, then writes a summary that
 * uses those recorded mission values.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PainoLop : MonoBehaviour {
    public GameObject _slider_频率范围;
    public GameObject _slider_单音数量;
    public UILabel _lab_时长;
    public GameObject _btn_播放;
    public GameObject _btn_创建;
    public GameObject _painoRate;
    public GameObject Mgr;
    public AudioSource source;
    public Camera _camera;
    public UILabel _saveTxt;
    public UIToggle _频率播放;
    public UIToggle _钢琴播放;
    private mission_调频率和弹琴 mission = new mission_调频率和弹琴();
    void Awake()
    {
        MainMgr._camera = _camera;
        MainMgr._audioSource = source;
        UIEventListener.Get(_btn_播放).onClick = onclick播放;
        UIEventListener.Get(_btn_创建).onClick = onclick创建;
    }
    void onclick创建(GameObject btn)
    {
        // Objects are spread evenly from the widget's left edge: a width of 800 with 4 tones puts
        // them at x = −400, −200, 0 and 200.
        float painoRate_设定宽 = _painoRate.GetComponent<UIWidget>().width;
        common.do_销毁子物体(_painoRate);
        SoundBase._soundlist.Clear();
        // int.Parse throws if the slider label text is not an integer.
        int i_数量 = int.Parse(_slider_单音数量.GetComponentInChildren<UILabel>().text);
        for (int i = 0; i < i_数量; i++)
        {
			GameObject obj = Mgr.GetComponent<SoundBase> ().pianoAdd (_painoRate.transform, string.Empty);
			obj.name = i.ToString ();
			obj.transform.localPosition = new Vector3 (-painoRate_设定宽 / 2 + i * (painoRate_设定宽 / i_数量), 0f, 0f);
			SoundBase._soundlist.Add (obj);
        }
        float f_规定的频率起点 = common.get_float(_slider_频率范围.GetComponentsInChildren<UILabel>()[0].text);
        float f_规定的频率终点 = common.get_float(_slider_频率范围.GetComponentsInChildren<UILabel>()[1].text); 
		SoundBase.set_Rate (f_规定的频率起点, f_规定的频率终点, 1);
        this.mission.单音数量 = i_数量;
        // The range is stored truncated to int, only for the summary shown after playing.
        this.mission.频率起点 = (int)f_规定的频率起点;
        this.mission.频率终点 = (int)f_规定的频率终点;
    }
    void onclick播放(GameObject btn)
    {
        if (SoundBase._soundlist == null)
        {
            return;
        }
        int[] c_array = new int[SoundBase._soundlist.Count];
        AudioClip[] c_audio = new AudioClip[SoundBase._soundlist.Count];
        string s_单音频率 = string.Empty;
        for (int i_index = 0; i_index < SoundBase._soundlist.Count; i_index++)
        {
            // Each object's label text feeds both modes: it is converted to a frequency through
            // SoundBase.do_音调转频率, or used as a resource name under "piano/".
            if (_频率播放.value)
            {
                //获得音名 忽略年 音名转音程
                int i_t = common.get_int(SoundBase._soundlist[i_index].GetComponentInChildren<UILabel>().text);
                c_array[i_index] = SoundBase.do_音调转频率(i_t);
            }
            if (_钢琴播放.value)
            {
                c_audio[i_index] = common.get_本地声音("piano/" + SoundBase._soundlist[i_index].GetComponentInChildren<UILabel>().text);
            }
            s_单音频率 += SoundBase._soundlist[i_index].GetComponentInChildren<UILabel>().text + ",";
        }

        //播放


        if (_频率播放.value)
        {
            // Null volumes make every tone play at volume 1, in one pass of steady tones.
            AudioClip aClip = MakeSound.getClip_弹琴(c_array, null, common.get_float(_lab_时长.text), 1);
            source.clip = aClip;
            source.Play();

        }
		// With both toggles on, the coroutine runs to its first yield at once and replaces the
		// synthesized clip on the same source.
		if (_钢琴播放.value) {
			StartCoroutine (do_播放钢琴 (c_audio));
		}
        //保存
        _saveTxt.text = "频率范围：" + this.mission.频率起点 + "-";
        _saveTxt.text += this.mission.频率终点 + ",单音时长：";
        _saveTxt.text += _lab_时长.text + ",单音数量：";
        _saveTxt.text += this.mission.单音数量 + "\n单音频率：";
        _saveTxt.text += s_单音频率;

    }
	IEnumerator do_播放钢琴(AudioClip[] c_audio)
	{
		for (int i = 0; i < c_audio.Length; i++)
		{
			source.clip = c_audio[i];
			source.Play();
			// The duration is reparsed on each step; a longer piano clip is cut off when the next
			// Play starts on the same source.
			yield return new WaitForSeconds(common.get_float(_lab_时长.text));
		}

	}
}
