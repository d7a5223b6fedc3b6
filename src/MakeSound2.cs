/*
 * Builds a mono 22050 Hz clip from short sine segments, one period per entry. Each segment has its
 * own offset, amplitude, frequency and random amplitude jitter. Start plays a sample clip and
 * saves it as a WAV file.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections.Generic;

public class MakeSound2 : MonoBehaviour {
	private static int myFrequency = 22050;
	static System.Random r = new System.Random();
	public AudioSource source;

	void Start ()
	{
		testSound ();
	}
	private void testSound()
	{
		source.clip = getClip (new float[]{0.1f, 0.1f , 0.3f , 0.3f, 0.5f}, new float[]{0.5f , 0.8f, 0.5f, 0.5f , 0.6f } , new int[]{440 , 550 , 660 , 770 , 770} , 12 );
		source.loop = false;
		MakeSound.SaveWavFile ("tttx2.wav" , source.clip);
		source.Play ();
	}

	/// <summary>
	/// Any exception, such as mismatched array lengths, yields null instead of a clip.
	/// </summary>
	public static AudioClip getClip(float[] f_音量坐标 , float[] f_音量振幅 , int[] i_频率 , int i_随机百分比)
	{
		try{
			int i_数量 = f_音量坐标.Length;
			
			List<float> _floatArr = new List<float>();
			int _样本数 = 0;
			for (int i=0; i<i_数量; i++) {
				float[] _数组 = getData正弦波(f_音量坐标[i], f_音量振幅[i], i_频率[i] , i_随机百分比);
				_floatArr.AddRange(_数组);
				_样本数 += _数组.Length;
			}
			
			AudioClip _clip = AudioClip.Create ("myClip", _样本数, 1, myFrequency , false, false);
			_clip.SetData (_floatArr.ToArray() , 0);
			return _clip;
		}catch{
			return null;
		}
	}

	private static float[] getData正弦波(float f_坐标, float f_振幅, int i_频率, int i_随机百分比)
	{
		// Period length is in whole samples: 440 Hz gives 22050 / 440 = 50 samples, and the sine
		// spans about one cycle over them.
		int _周期样本数 = myFrequency / i_频率;
		float _周期时长 = (float)_周期样本数 / myFrequency;
		float[] _周期波形 = new float[_周期样本数];
		
		double _rnd = 1f;
		for (int i=0; i<_周期样本数; i++) {
			// Jitter is uniform within plus or minus i_随机百分比 percent of the sine value, e.g. 0.12
			// for 12; it scales only the wave, not the offset.
			_rnd = 2 * (r.NextDouble() - 0.5) *i_随机百分比/100;
			float _pro = f_振幅 * Mathf.Sin ( 2* Mathf.PI *i_频率 * i / (_周期样本数-1) * _周期时长);
			_周期波形[i] = f_坐标 + _pro + (float)_rnd * _pro;
			// Clamps to the [-1, 1] sample range.
			if(_周期波形[i] > 1){
				_周期波形[i] = 1;
			}
			if(_周期波形[i] < -1){
				_周期波形[i] = -1;
			}
		}
		return _周期波形;
	}
}
