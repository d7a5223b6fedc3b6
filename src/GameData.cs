/*
 * Lazily creates a shared dictionary holding key 1 with value 1; the setter ignores its value and
 * resets key 1 to 1.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameData : MonoBehaviour {
	private static Dictionary<int, int> _dict = null;
	
	public static Dictionary<int, int> dict
	{
		get{
			if(_dict != null)
				return _dict;
			_dict = new Dictionary<int, int>();
			_dict.Add(1,1);
			return _dict;
		}
		set
		{
			dict[1] = 1;
		}
	}
}
