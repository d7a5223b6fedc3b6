/*
 * Moves a lion's two eye children to a randomly chosen pair of positions once per second, picked
 * from five fixed pairs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class lionTX : MonoBehaviour
{
	List<Vector3[]> posList;
	GameObject obj1;
	GameObject obj2;
	/// <summary>
	/// Each pair holds the eye1 and eye2 local positions; the pairs shift the eyes right or raise
	/// them from y 10 to 14.
	/// </summary>
	Vector3[] pos1 = new Vector3[]{new Vector3(75 , 10 ,0) , new Vector3(107 , 10 , 0)};
	Vector3[] pos2 = new Vector3[]{new Vector3(78 , 10 ,0) , new Vector3(110 , 10 , 0)};
	Vector3[] pos3 = new Vector3[]{new Vector3(81 , 10 ,0) , new Vector3(115 , 10 , 0)};
	Vector3[] pos4 = new Vector3[]{new Vector3(81 , 14 ,0) , new Vector3(115 , 14 , 0)};
	Vector3[] pos5 = new Vector3[]{new Vector3(75 , 14 ,0) , new Vector3(107 , 14 , 0)};

	void Awake()
	{
		posList = new List<Vector3[]> ();
		posList.Add (pos1);
		posList.Add (pos2);
		posList.Add (pos3);
		posList.Add (pos4);
		posList.Add (pos5);

		// The children eye1 and eye2 must exist when Awake runs.
		obj1 = transform.Find ("eye1").gameObject;
		obj2 = transform.Find ("eye2").gameObject;

		StartCoroutine (lionPlay());
	}

	IEnumerator lionPlay()
	{
		while (true) {
			// The bounds 0 and Count-1 match the index range of posList.
			int num = common.get_rnd_含前后值(0 , posList.Count-1);
			obj1.transform.localPosition = posList[num][0];
			obj2.transform.localPosition = posList[num][1];
			yield return new WaitForSeconds(1f);
		}
	}
}
