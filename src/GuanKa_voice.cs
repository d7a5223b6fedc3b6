/*
 * Runs a spoken-word level. On wake it requests an access token and hooks press and release on the
 * ship button. Holding the button records from the default microphone. Releasing it, after at
 * least one second, replays the clip, converts it to 16-bit PCM and posts it for recognition. The
 * reply text sets isPass, which decides the pass check, and both the success and error paths raise
 * the end-of-attempt event. Recognize reads Token when it builds its URI, so it only carries a
 * token once GetAccessToken has finished.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 语音识别关卡
/// </summary>
public class GuanKa_voice : GuanKaBase
{
    #region 登录用到的内容

    public string SecretKey = "YOUR_SECRET_KEY";
    public string APIKey = "YOUR_API_KEY";
    public string Token { get; private set; }

    #endregion

    Timer _timer;
    UILabel _lab;
    AudioClip _clipRecord;
    bool isPass;

    void Awake()
    {
        base.Awake();
        _timer = new Timer(30);
        _clipRecord = new AudioClip();
        _lab = _btn_飞船.GetComponentInChildren<UILabel>();
        do_初始化场景数据();
    }

    void Update()
    {
        base.Update();
        // Advanced by frame time each frame; the release branch of the press handler reads its
        // elapsed time to reject holds under one second.
        _timer.UpdateTimer(Time.deltaTime);

    }

    void onPress_录音(GameObject go, bool isPress)
    {
        if (!do_测试网络())
            return;

        if (isPress)
        {
            // Any running recording is ended first; Start then records the default device, without
            // looping, into a 10-second clip at 8000 Hz, the rate declared in the Recognize
            // header.
            Microphone.End(null);
            _clipRecord = Microphone.Start(null, false, 10, 8000);
            _lab.text = "录音中...";
            _timer.ReStartTimer();
        }
        else
        {
            if (Microphone.IsRecording(null))
            {
                _timer.StopTimer();
                // A hold shorter than one second only shows a message and returns, so the
                // microphone is not ended here and no recognition or end event happens.
                if (_timer._currentTime < 1f)
                {
                    _lab.text = "时间太短,不足1秒";
                    return;
                }
                Microphone.End(null);
                //播放
                _sourceBtn.clip = _clipRecord;
                _sourceBtn.Play();
                //识别
                byte[] data = ConvertAudioClipToPCM16(_clipRecord);
                StartCoroutine(Recognize(data));
            }
        }
    }

    

    void do_初始化场景数据()
    {
        StartCoroutine(GetAccessToken());
        UIEventListener.Get(_btn_飞船).onPress = onPress_录音;
    }

    /// <summary>
    /// 测试网络
    /// </summary>
    bool do_测试网络()
    {
        // When offline, a notice labelled "obj" is shown under the manager for 2 seconds; the Find
        // check stops repeated presses from stacking notices while one exists.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {

            Transform _tr = MainMgr._Mgr.transform.Find("obj");
            if (_tr != null)
                return false;

            GameObject _go = common.get_创建预制体("prefab/Box/Label", MainMgr._Mgr.transform);
            _go.name = "obj";
            _go.GetComponent<TypewriterEffect>().enabled = false;
            _go.GetComponent<UILabel>().text = "当前没有网络";
            Destroy(_go, 2);
            return false;
        }

        return true;
    }

    public override void do_试听当前关卡声音()
    {
        AudioClip _clip = common.get_本地声音(_mission.示范音);
        common.do_播放声音(_sourceObj, _clip);
    }

    public override bool do_当前关卡是否通过(float score)
    {
        // Ignores score and returns the result stored by Recognize.
        return isPass;
    }


    #region 登录


    /// <summary>
    /// 第一步  获取Token
    /// </summary>
    /// <returns></returns>
    public IEnumerator GetAccessToken()
    {
        string uri = "https://openapi.baidu.com/oauth/2.0/token?grant_type=client_credentials&client_id=" + APIKey + "&client_secret=" + SecretKey;
        WWW www = new WWW(uri);

        yield return www;


        // On failure Token is not assigned and the error is only logged.
        if (string.IsNullOrEmpty(www.error))
        {
            TokenResponse tr = JsonUtility.FromJson<TokenResponse>(www.text);
            Token = tr.access_token;
        }
        else
            Debug.LogError(www.error);
    }



    /// <summary>
    /// 第二步：上传语音数据进行识别
    /// </summary>
    public IEnumerator Recognize(byte[] data)
    {
        string uri = "https://vop.baidu.com/server_api?lan=zh&cuid=" + SystemInfo.deviceUniqueIdentifier + "&token=" + Token;
        Debug.Log("https://vop.baidu.com/server_api?lan=zh&cuid=" + SystemInfo.deviceUniqueIdentifier);

        Dictionary<string, string> headers = new Dictionary<string, string> { { "Content-Type", "audio/pcm;rate=8000" } };
        WWW www = new WWW(uri, data, headers);
        yield return www;

        if (string.IsNullOrEmpty(www.error))
        {
            Debug.Log(www.text);
            UILabel _lab_识别结果 = GameObject.Find("UI Root/btn/UFO").GetComponentInChildren<UILabel>();
            _lab_识别结果.text = string.Empty;

            // Matches either word anywhere in the raw response text, which is not parsed; on a
            // miss, the raw text is shown only in debug mode.
            if (www.text.Contains("妈妈") || www.text.Contains("嘛嘛"))
            {
                isPass = true;
            }
            else
            {
                if (MainMgr._is调试状态)
                    _lab_识别结果.text = www.text;
                isPass = false;
            }

            do_玩家调试声音结束事件();

        }
        else
        {
            Debug.LogError(www.error);
            _lab.text = string.Empty;
            isPass = false;
            do_玩家调试声音结束事件();
        }

    }

    //将音频转换为PCM16格式
    public static byte[] ConvertAudioClipToPCM16(AudioClip clip)

    {
        // One float per sample per channel, interleaved; each is scaled by 32767 and truncated, so
        // 0.5 becomes 16383 and -1 becomes -32767.
        float[] data = new float[clip.samples * clip.channels];

        clip.GetData(data, 0);

        short[] intData = new short[data.Length];

        for (int n = 0; n < data.Length; n++)
        {
            float f = data[n];
            intData[n] = (short)(f * 32767);
        }


        // Two bytes per short; BlockCopy moves the shorts' raw memory into the byte array.
        byte[] bytesData = new byte[intData.Length * 2];

        System.Buffer.BlockCopy(intData, 0, bytesData, 0, bytesData.Length);
        return bytesData;

    }
    #endregion
}

#region  登录用到的内容

/// <summary>
/// JsonUtility fills this public field from the JSON key of the same name.
/// </summary>
class TokenResponse
{
    public string access_token;
}


#endregion
