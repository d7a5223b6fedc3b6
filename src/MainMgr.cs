/*
 * Caches shared scene objects found under UI Root in static fields during Awake, so other scripts
 * can reach them once this object has woken. Start plays the looping start music and briefly opens
 * the microphone. Escape toggles a quit dialog, and set_初始化游戏数据 selects the current mission by
 * key.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMgr : MonoBehaviour
{
	public static SoundBase _soundBase;
	public static AudioSource _audioSource;
	public static Camera _camera;
	public static GameObject _Mgr;
	public static GuanKaInit _guanKaInit;
	public static GuanKaBase _guanKaBase;
	public static mission mission;
	public static int _当前关卡序号;
	public static int _全部关卡数量;
	public static bool _is调试状态;

	void Awake()
	{
		_camera = GameObject.Find ("UI Root/Camera").GetComponent<Camera> ();
		_soundBase = GameObject.Find ("UI Root/Mgr").GetComponent<SoundBase> ();
		_audioSource = GameObject.Find ("UI Root/Mgr").GetComponent<AudioSource> ();
		_Mgr = GameObject.Find ("UI Root/Mgr").gameObject;
		_guanKaInit = _Mgr.GetComponent<GuanKaInit> ();
	}
	
	void Start()
	{
		do_播放起始背景音乐 ();
		do_检测设备录音权限 ();
	}

	void Update()
	{
		if (Input.GetKeyDown (KeyCode.Escape)) {
			// The dialog is found by the name QuitBox, so pressing Escape again closes it.
			Transform _objs = _camera.transform.Find("QuitBox");
			if(_objs == null){
				GameObject _obj = common.get_创建预制体("prefab/Box/GameOver" , _camera.transform);
				_obj.name = "QuitBox";
			}else{
				Destroy( _objs.gameObject );
			}
		}
	}

	public static void set_初始化游戏数据(int i_关卡序号)
	{
		_当前关卡序号 = i_关卡序号;
		_全部关卡数量 = mission_datas.dict.Count;
		
		// The index is a key into mission_datas.dict; a missing key makes the dictionary throw.
		mission = mission_datas.dict [_当前关卡序号];
	}

	private void do_播放起始背景音乐()
	{
		_audioSource.volume = 1;
		_audioSource.clip = common.get_本地声音("bg_start");
		_audioSource.loop = true;
		_audioSource.Play ();
	}

	private void do_检测设备录音权限()
	{
		// Opens a 20-second, 22050 Hz recording on the default device and ends it at once, so
		// recording access is exercised without keeping any audio.
		Microphone.Start (null ,false , 20 , 22050);
		if (Microphone.IsRecording (null)) {
			Microphone.End(null);
		}
	}
}
