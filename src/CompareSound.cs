/*
 * Scores a recorded melody against expected pitches. A sample clip is loaded, long quiet stretches
 * are cut out, and the rest is split into one equal segment per expected frequency. Each segment's
 * peak spacing is then compared with the expected period, and the worst segment's error is the
 * result logged in Start.
 */
using UnityEngine;
using System.IO;
using System.Collections.Generic;

public class CompareSound : MonoBehaviour {
	
	void Start ()
	{
		testSound ();
	}

	private void testSound()
	{
		AudioClip _resource = (AudioClip)Resources.Load("sound/test", typeof(AudioClip));
		int _frequ = _resource.frequency;
		UnityEngine.Debug.Log ("frequency =" + _frequ.ToString());
		
		float[] _周期音 = new float[_resource.samples];
		// One expected frequency in Hz per equal-length segment of the trimmed recording; 17
		// entries mean 17 segments.
		int[] _应该的频率 = new int[17]{ 260 , 360 , 470 , 590,  700 , 750 , 750 , 750 ,  690 , 630, 520 , 430 , 320 , 310 , 410 , 540 , 690 };
		_resource.GetData (_周期音, 0);
		_周期音 = get_截断空白音后的录音 (_周期音);
		AudioClip clip2 = AudioClip.Create("myClip", _周期音.Length, 1, _frequ , false, false);
		clip2.SetData(_周期音 , 0);
		
		float _all误差 = get_获取录音误差百分比 (_周期音, _应该的频率, _frequ);
		print ("all wuCha:" + _all误差);
	}

	/// <summary>
	/// Works in place: a run of at least 100 samples quieter than a tenth of the loudest positive
	/// sample is marked with -999 and then dropped. With a peak of 0.5 the limit is 0.05, so a
	/// 150-sample quiet run is removed and a 60-sample one kept. Samples lie in [-1, 1], so the
	/// -999 marker can't clash with real data.
	/// </summary>
	public static float[] get_截断空白音后的录音(float[] f_录音)
	{
		float _max = 0;
		for (int i=0; i<f_录音.Length; i++) {
			if(_max < f_录音[i]){
				_max = f_录音[i];
			}
		}
		
		int _开始位置 = -1;
		for (int i = 0; i < f_录音.Length; i++) {
			if (Mathf.Abs (f_录音 [i]) < _max * 0.1f) {
				if (_开始位置 < 0) {
					_开始位置 = i;
				}
			} else {
				if(_开始位置 >= 0){
					if(i - _开始位置 >= 100){
						for(int j=_开始位置; j<i; j++){
							f_录音[j] = -999;
						}
					}
				}
				_开始位置 = -1;
			}
		}
		// Handles a quiet run that reaches the end of the array.
		if (_开始位置 >= 0 && f_录音.Length - _开始位置 >= 100) {
			for(int j=_开始位置; j<f_录音.Length; j++){
				f_录音[j] = -999f;
			}
		}
		
		List<float> list = new List<float> ();
		for (int i = 0; i < f_录音.Length; i++) {
			if (f_录音[i] > -900) {
				list.Add (f_录音[i]);
			}
		}
		
		return list.ToArray ();
	}

	/// <summary>
	/// Each segment skips its first 10% and reads the next 80%, staying clear of note changes. With
	/// 17000 samples and 17 frequencies a segment is 1000 samples, so segment i is read from
	/// i*1000+100 for 800 samples. Integer division drops leftover samples.
	/// </summary>
	public static float get_获取录音误差百分比(float[] f_录音, int[] i_应该频率, int iFrequency)
	{
		int _周期数量 = i_应该频率.Length;
		int _总帧数 = f_录音.Length;
		int _平均帧数 = _总帧数 / _周期数量;
		int _测试帧数 = _平均帧数 * 80 / 100;
		float _max误差 = 0f;
		
		for (int i = 0; i < _周期数量; i++) {
			float[] new1 = new float[_测试帧数];
			int _起始帧数 = i * _平均帧数 + _平均帧数 * 10 / 100;
			for (int j = 0; j < _测试帧数; j++) {
				new1 [j] = f_录音 [j + _起始帧数];
			}
			float _result = get_获取单个录音误差百分比(new1, i_应该频率[i], iFrequency);
			if(_result > _max误差){
				_max误差 = _result;
			}
		}
		
		return _max误差;
	}
	
	/// <summary>
	/// Finds wave peaks with a small state machine. After at least 10 negative samples it looks for
	/// a sample above 60% of the maximum and follows it while it rises. Once two falling steps
	/// follow, the next peak must reach 80% of this one. Fewer than two peaks return 110.
	/// </summary>
	public static float get_获取单个录音误差百分比(float[] f_录音, int i_应该频率, int iFrequency)
	{
		float _比例 = 0.6f;		//找到极大值后的，往回计算的极大值比例（因为处理的函数，最大值可能靠后）
		float _比例2 = 0.8f;	//处理时，目标波峰比例（过滤小波峰）
		float _max = 0;			//极大值
		for (int i=0; i<f_录音.Length; i++) {
			if(_max < f_录音[i]){
				_max = f_录音[i];
			}
		}
		
		_max *= _比例;
		
		List<int> _波峰 = new List<int>();
		enum_查找状态 _查找状态 = enum_查找状态.计算负数;
		
		int _最少负数个数 = 10;
		int _当前临时负数 = 0;
		// Starts at 2 because the peak-end test reads two samples back.
		for (int i=2; i<f_录音.Length; i++) {
			if(f_录音[i] < 0 && _查找状态 == enum_查找状态.计算负数){
				_当前临时负数 ++;
				continue;
			}
			
			if(_查找状态 == enum_查找状态.计算负数
			   && (f_录音[i-1] < 0 && _当前临时负数 >= _最少负数个数)){
				_查找状态 = enum_查找状态.正查找波峰;
				_当前临时负数 = 0;
				continue;
			}
			
			if(_查找状态 == enum_查找状态.正查找波峰
			   && f_录音[i] > _max){
				_波峰.Add(i);
				_查找状态 = enum_查找状态.已找到波峰;
				continue;
			}
			
			if(_查找状态 == enum_查找状态.已找到波峰){
				//波峰并没有结束
				if(f_录音[i] > f_录音[i-1]){
					_波峰[_波峰.Count-1] = i;
				}
				//波峰结束
				if(f_录音[i] < f_录音[i-1] && f_录音[i-1] < f_录音[i-2]){
					_max = f_录音[i-1] * _比例2;
					_查找状态 = enum_查找状态.计算负数;
				}
			}
		}
		
		if(_波峰.Count <= 1){
			return 110;
		}
		int _total = 0;
		for (int i=1; i<_波峰.Count; i++) {
			int _周期 = _波峰[i] - _波峰[i-1];
			_total += _周期;
		}
		int _eqCount = _total / _波峰.Count;
		// _pinglv is the expected period in samples, e.g. 22050 / 441 = 50.
		int _pinglv = iFrequency / i_应该频率;
		int _max误小 = 0;
		int _歪数 = 0;
		// Gaps shorter than half of _eqCount are skipped as misdetections, but they still count in
		// the divisor below.
		for (int i=1; i<_波峰.Count; i++) {
			int _周期 = _波峰[i] - _波峰[i-1];
			if(_eqCount * 1f / _周期 > 2){
				_歪数++;
				continue;
			}
			_max误小 += Mathf.Abs(_pinglv - _周期);
		}
		
		// Example: expected period 50 and gaps 48 and 52 give (2+2)/2 = 2, then 2/50 = 0.04, times
		// 200 = 8.
		float _align = _max误小 * 1f / (_波峰.Count - 1);
		float _百分比 = _align / _pinglv;
		
		return _百分比 * 200;
	}

	private enum enum_查找状态{
		计算负数 , 		//正在计算负数
		正查找波峰,		//正在查找波峰
		已找到波峰,		//已找到波峰
	}
}
