/*
 * Flaps a butterfly by showing object1 and object2 in turn every 0.05 seconds; since isVal flips
 * first, object2 shows first.
 */
using UnityEngine;
using System.Collections;

public class butterTX : MonoBehaviour
{

	public GameObject object1;
	public GameObject object2;
	bool isVal = true;

	void Start()
	{
		StartCoroutine (do_butterfly ());
	}

	IEnumerator do_butterfly()
	{
		while (true) {
			isVal = !isVal;
			object1.SetActive(isVal);
			object2.SetActive(!isVal);
			yield return new WaitForSeconds(0.05f);
		}
	}
}
