/*
 * Runs a UI panel that builds a row of NGUI sliders, switches them between editing pitch and
 * volume, and plays a clip built from their values. Releasing the count control rebuilds the
 * static SoundBase._soundlist and sends the frequency range and step to SoundBase. The play button
 * reads each slider's first label and marks large jumps between neighbours. It hands the results
 * to MakeSound. The two mode handlers return early until the list exists.
 */
using UnityEngine;

public class DevelopRate : MonoBehaviour
{
	public GameObject btn;
	public GameObject save;
	public UILabel _循环次数;
	public UILabel _时长;
	public GameObject _单音数量;
	public UILabel _频率步长;
	public GameObject _频率范围;
	public GameObject _音量;
	public GameObject _频率;
	public GameObject mgr;
	public GameObject _UISlider;
	public UISlider _slider_过滤值;
	public GameObject bg;
	public Camera _camera;
	public AudioSource _source;
	
	private bool _is调整频率 = true;
	void Awake ()
	{
		UIEventListener.Get (btn).onClick = onclick播放;
		UIEventListener.Get (_单音数量).onPress = OnPress;
		UIEventListener.Get(_音量).onClick = do_切换到音量;
		UIEventListener.Get(_频率).onClick = do_切换到频率;
		
		// Stores the scene camera in a static field on MainMgr during Awake.
		MainMgr._camera = _camera;
	}
	
	private void onclick播放(GameObject go)
	{
		if (SoundBase._soundlist == null) 
			return;


		int[] rate = new int[SoundBase._soundlist.Count];
		float[] vol = new float[SoundBase._soundlist.Count];
		string rate_ = string.Empty;
		string vol_ = string.Empty;
		for (int i = 0; i < SoundBase._soundlist.Count; i++)
		{
			// The first UILabel under each slider holds an integer pitch, which SoundBase converts
			// to a rate; every volume is fixed at 1.
			rate[i] = SoundBase.do_音调转频率(SoundBase._soundlist[i].GetComponentsInChildren<UILabel>()[0].text.get_int());
			vol[i] = 1;
			rate_ = rate_+ SoundBase._soundlist[i].GetComponentsInChildren<UILabel>()[0].text+",";
			vol_ = vol_+ SoundBase._soundlist[i].GetComponentsInChildren<UILabel>()[1].text+",";
		}

		// The filter slider's label gives the largest pitch step allowed between neighbours before
		// the index is recorded.
		int up过滤值 = _slider_过滤值.GetComponentInChildren<UILabel>().text.get_int();

		System.Collections.Generic.List<int> 锯齿位置 = new System.Collections.Generic.List<int>();
		for (int i = 0; i < SoundBase._soundlist.Count; i++)
		{
			// The last slider has no successor to compare with.
			if (i == SoundBase._soundlist.Count - 1)
				break;
			int curr = SoundBase._soundlist[i].GetComponentsInChildren<UILabel>()[0].text.get_int();
			int next = SoundBase._soundlist[i + 1].GetComponentsInChildren<UILabel>()[0].text.get_int();
			// With a filter of 5, a step from 10 to 17 (difference 7) records index i, while 10 to
			// 14 does not.
			if (next - curr < -up过滤值 || next - curr > up过滤值)
			{
				锯齿位置.Add(i);
			}
		}
		// int.Parse throws if the loop-count label is not an integer.
		AudioClip clip 	= MakeSound.getClip_平滑音 (rate, vol,_时长.text.get_float(), int.Parse(_循环次数.text), 锯齿位置);
		_source.clip 	= clip;
		_source.Play ();
	}
	
	
	private void do_切换到音量(GameObject go)
	{
		if (SoundBase._soundlist == null) 
			return;
		SoundBase._is调整频率 = false;
		// Enables the second sprite under the volume button and disables the one under the
		// frequency button.
		_频率.GetComponentsInChildren<UISprite>()[1].enabled = false;
		_音量.GetComponentsInChildren<UISprite>()[1].enabled = true;
		
		for (int i = 0; i < SoundBase._soundlist.Count; i++)
		{
			UISlider slider = SoundBase._soundlist[i].GetComponent<UISlider>();
			
			Transform thumb = SoundBase._soundlist[i].transform.Find("Thumb1");
			Transform thumb1 = SoundBase._soundlist[i].transform.Find("Thumb2");
			Transform label = SoundBase._soundlist[i].transform.Find("Label");
			Transform label2 = SoundBase._soundlist[i].transform.Find("Label2");
			
			// Thumb2 becomes the dragged thumb, drawn blue and above Thumb1.
			slider.thumb = thumb1;
			
			thumb.GetComponent<UISprite>().color = Color.white;
			thumb1.GetComponent<UISprite>().color = Color.blue;
			
			thumb.GetComponent<UIWidget>().depth = 2;
			thumb1.GetComponent<UIWidget>().depth = 3;
			EventDelegate delegate1 = new EventDelegate (label.GetComponent<MyLable>(), "do_改变");
			// Swaps onChange from Label's do_改变 to Label2's do_改变小数, so dragging updates the
			// second label.
			slider.onChange.Remove (delegate1);
			
			EventDelegate delegate2 = new EventDelegate (label2.GetComponent<MyLable>(), "do_改变小数");
			slider.onChange.Add (delegate2);
		}
	}
	
	private void do_切换到频率(GameObject go)
	{
		if (SoundBase._soundlist == null) 
			return;
		SoundBase._is调整频率 = true; 
		_频率.GetComponentsInChildren<UISprite>()[1].enabled = true;
		_音量.GetComponentsInChildren<UISprite>()[1].enabled = false;
		
		for (int i = 0; i < SoundBase._soundlist.Count; i++)
		{
			UISlider slider = SoundBase._soundlist[i].GetComponent<UISlider>();
			
			Transform thumb = SoundBase._soundlist[i].transform.Find("Thumb1");
			Transform thumb1 = SoundBase._soundlist[i].transform.Find("Thumb2");
			Transform label = SoundBase._soundlist[i].transform.Find("Label");
			Transform label2 = SoundBase._soundlist[i].transform.Find("Label2");
			
			// Mirrors the volume switch: Thumb1 is dragged, drawn red on top, and Label's do_改变
			// handles onChange.
			slider.thumb = thumb;
			
			thumb.GetComponent<UISprite>().color = Color.red;
			thumb1.GetComponent<UISprite>().color = Color.white;
			
			thumb.GetComponent<UIWidget>().depth = 3;
			thumb1.GetComponent<UIWidget>().depth = 2;
			EventDelegate delegate2 = new EventDelegate (label2.GetComponent<MyLable>(), "do_改变小数");
			slider.onChange.Remove (delegate2);
			
			EventDelegate delegate1 = new EventDelegate (label.GetComponent<MyLable>(), "do_改变");
			slider.onChange.Add (delegate1);
		}
	}
	
	private void onclick保存音乐(GameObject go)
	{
	}
	
	private void OnPress(GameObject go,bool bpress)
	{
		// Rebuilds only on release, not on press.
		if (!bpress)
		{
			// Old slider objects and list entries are cleared together so the list matches the
			// children.
			common.do_销毁子物体(_UISlider);
			SoundBase._soundlist.Clear();
			int change = int.Parse (go.GetComponentInChildren<UILabel>().text);
			
			for (int i = 0; i < change; i++)
			{			
				GameObject current_slider = mgr.GetComponent<SoundBase>().soundAdd(_UISlider.transform);
				
				current_slider.name = i.ToString();
				// Spacing uses integer division: with 5 sliders, 1750/5 = 350, giving x = -750,
				// -400, -50, 300, 650; a count of 0 skips the loop and never divides.
				current_slider.transform.localPosition = new Vector3(-750 + i * (1750/change), 0);
				SoundBase._soundlist.Add(current_slider);
			}
			
			
			// The first label gives the maximum frequency and the second the minimum.
			float rate_max = _频率范围.GetComponentsInChildren<UILabel>()[0].text.get_float();
			float rate_min = _频率范围.GetComponentsInChildren<UILabel>()[1].text.get_float();
			int rate_stepe = _频率步长.text.get_int();
			SoundBase.set_Rate(rate_min,rate_max,rate_stepe);
			
		}
	}
}
