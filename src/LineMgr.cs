/*
 * Lets the user draw two curves, pitch and volume, across a row of column widgets and play them as
 * sound. Creating builds the columns and resets both lines and value arrays. Dragging across
 * columns writes interpolated heights into whichever curve is selected, and playing converts the
 * stored heights to frequencies and volumes and hands them to MakeSound. The isPinLv flag and the
 * last drag point pT are the state these handlers share.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using DG.Tweening;

public class LineMgr : MonoBehaviour
{

	/// <summary>
	/// Per-column heights, indexed by column number; both stay null until a column row is created.
	/// </summary>
	private float[] f_频率;
	private float[] f_音量;

	public GameObject _UISlider;
	public Camera _camera;
	public LineRenderer line;
	public LineRenderer line2;

	public GameObject bg;
	public GameObject _播放声音btn;
	public GameObject _creatLine;
	public AudioSource source;
	public UISlider slider;
	
	public GameObject _时长;
	public GameObject _循环次数;

	public GameObject _btn_频率;
	public GameObject _btn_音量;

	/// <summary>
	/// True while dragging edits the pitch curve, false while it edits the volume curve.
	/// </summary>
	private bool isPinLv = true;

	private positionTime pT;

	void Start()
	{
		UIEventListener.Get (_btn_频率).onClick = do_切换到频率;
		UIEventListener.Get (_btn_音量).onClick = do_切换到音量;
		UIEventListener.Get (_creatLine).onClick = onclick_创建;
		UIEventListener.Get (bg).onDragOver = DragOver;
		UIEventListener.Get (_播放声音btn).onClick = do_播放声音;
		
		this.line.SetColors (Color.yellow, Color.yellow);
		this.line.SetWidth (0.02f, 0.02f);
		
		this.line2.SetColors (Color.blue, Color.blue);
		this.line2.SetWidth (0.02f, 0.02f);
	}
	
	private void do_切换到频率(GameObject go){
		isPinLv = true;
		// The third sprite under each button marks the selected mode.
		_btn_频率.GetComponentsInChildren<UISprite> () [2].enabled = true;
		_btn_音量.GetComponentsInChildren<UISprite> () [2].enabled = false;
	}
	private void do_切换到音量(GameObject go){
		isPinLv = false;
		_btn_频率.GetComponentsInChildren<UISprite> () [2].enabled = false;
		_btn_音量.GetComponentsInChildren<UISprite> () [2].enabled = true;
	}
	
	private void onclick_创建(GameObject btn)
	{
		common.do_销毁子物体 (_UISlider);
		pT = null;

		// Column count is parsed from the slider's label text.
		int _columnCount = common.get_int (slider.GetComponentInChildren<UILabel> ().text);
		
		line.SetVertexCount (_columnCount);
		line2.SetVertexCount (_columnCount);

		// Fresh arrays are all zero, so untouched columns play at 500 Hz with volume 0.5.
		f_频率 = new float[_columnCount];
		f_音量 = new float[_columnCount];

		float _all_width = _UISlider.GetComponent<UIWidget> ().width;

		for (int i=0; i<_columnCount; i++) {
			GameObject _obj = soundAdd();
			// Each column's name is its index, which DragOver and the interpolation lookup rely
			// on.
			_obj.name = i.ToString();
			// Columns are spaced evenly from the left edge: width 800 with 4 columns gives x =
			// -400, -200, 0, 200.
			_obj.transform.localPosition = new Vector3(-_all_width/2 + (_all_width/_columnCount)*i, 0, 0);

			line.SetPosition(i, _obj.transform.localPosition);
			line2.SetPosition(i, _obj.transform.localPosition);
		}
	}

	private void DragOver(GameObject go){
		// Objects named Mgr are ignored, so only column widgets are handled.
		if (go.name != "Mgr") {
			float _go_x = go.transform.localPosition.x;
			// Converts the mouse position into the columns' local space so that y matches the line
			// positions.
			float _mouse_y = go.transform.parent.transform.InverseTransformPoint (_camera.ScreenToWorldPoint (Input.mousePosition)).y;
			// x holds the column index, not a position.
			Vector3 _point = new Vector3 (common.get_int (go.name), _mouse_y, 0);
			positionTime newPT = new positionTime ();
			newPT.position = _point;
			newPT.time = DateTime.Now;

			// The first drag after creation only sets the anchor. Later drags fill every point
			// between the previous and current column, so fast drags leave no gaps.
			if (pT != null) {
				List<Vector3> tt = SoundBase.do_插值计算 (pT.position, newPT.position);
				for (int i=0; i<tt.Count; i++) {
					// Each interpolated x is looked up as a column name to get that column's real
					// x position.
					Transform T_obj = _UISlider.transform.Find(tt[i].x.ToString());
					if(isPinLv){
						this.line.SetPosition(common.get_int (tt[i].x.ToString()), new Vector3(T_obj.localPosition.x , tt[i].y , 0));
						this.f_频率[common.get_int (tt[i].x.ToString())] = (tt[i].y);
					}else{
						this.line2.SetPosition(common.get_int (tt[i].x.ToString()), new Vector3(T_obj.localPosition.x , tt[i].y , 0));
						this.f_音量[common.get_int (tt[i].x.ToString())] = (tt[i].y);
					}
				}
			}
			
			pT = new positionTime ();
			pT.position = _point;
			pT.time = DateTime.Now;
		}
	}

	private List<Vector3> do_计算时间(positionTime p1 , positionTime p2){
		List<Vector3> _arr = new List<Vector3>();
		int x1 = (int)p1.position.x;
		int x2 = (int)p2.position.x;
		DateTime t1 = p1.time;
		DateTime t2 = p2.time;
		float _max = 0f;
		if (x2 != x1) {
			_max = (float)((t2 - t1).TotalSeconds/(x2 - x1));
		}
		if (x2 > x1) {
			for (int i = x1; i < x2; i++) {
				Vector3 _p1 = new Vector3(i*1f, _max);
				Vector3 _p2 = new Vector3(i*1f, -_max);
				_arr.Add(_p1);
				_arr.Add(_p2);
			}
		}else{
			for (int i = x2; i < x1; i++) {
				Vector3 _p1 = new Vector3(i*1f, _max);
				Vector3 _p2 = new Vector3(i*1f, -_max);
				_arr.Add(_p1);
				_arr.Add(_p2);
			}
		}
		return _arr;
	}

	private GameObject soundAdd()
	{
		GameObject _btnObj = Instantiate (Resources.Load("LineSlider")) as GameObject;
		// Parented under _UISlider so the creator can position it and Find can locate it by name.
		_btnObj.transform.parent = _UISlider.transform;
		_btnObj.transform.localPosition = Vector3.one;
		_btnObj.transform.localScale = Vector3.one;
		_btnObj.GetComponent<UIWidget> ().width = 30;
		_btnObj.GetComponent<UIWidget> ().height = 800;

		// Registering DragOver on every column lets one drag sweep across them.
		UIEventListener.Get (_btnObj).onDragOver = DragOver;
		return _btnObj;
	}
	
	private void do_播放声音(GameObject go)
	{
		// There is nothing to play before columns exist.
		if (f_频率 == null) {
			return;
		}

		float[] _MakeSoundTD = new float[f_频率.Length];
		int[] _MakeSoundPL = new int[f_频率.Length];
		string _str1 = string.Empty;
		string _str2 = string.Empty;
		for (int i=0; i<f_频率.Length; i++) {
			// Height maps to sound linearly: a height of 100 gives 600 Hz and volume 0.75, and a
			// height of -200 gives 300 Hz and volume 0.
			_MakeSoundTD[i] = f_音量[i]/400 + 0.5f;
			_MakeSoundPL[i] = ((int)f_频率[i]) + 500;

			_str1 = _str1 + _MakeSoundPL[i] + ", ";
			_str2 = _str2 + _MakeSoundTD[i] + ",";
		}
		UnityEngine.Debug.Log ("频率：" + _str1);
		UnityEngine.Debug.Log ("音量：" + _str2);
		
		UnityEngine.Debug.Log ("单音数量：" + slider.GetComponentInChildren<UILabel> ().text );
		float _duration = common.get_float(_时长.GetComponentInChildren<UILabel> ().text);
		UnityEngine.Debug.Log ("时长：" + _duration);
		int _loopCount = common.get_int(_循环次数.GetComponentInChildren<UILabel> ().text);
		UnityEngine.Debug.Log ("循环次数：" + _loopCount);
		
		source.clip = MakeSound.getClip_平滑音(_MakeSoundPL, _MakeSoundTD, _duration, _loopCount, null);
		source.Play ();
	}
}

/// <summary>
/// Pairs a drag point (column index, height) with the time it was recorded.
/// </summary>
public class positionTime{
	public Vector3 position;
	public DateTime time;
}
