/*
 * Shows a no-network panel whose label cycles through zero to three trailing dots once per second
 * until the device reports reachability; its button closes the panel only while a connection is
 * available.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Connect : MonoBehaviour
{
	public GameObject _btn;
	public UILabel _lab;

	void Awake()
	{
		UIEventListener.Get (_btn).onClick = onclick_btn;

		StartCoroutine (wait_网络连接());
	}

	IEnumerator wait_网络连接()
	{
		int num = 1;
		// The loop exits once the device is reachable, so a later loss of network isn't shown
		// again.
		while (Application.internetReachability == NetworkReachability.NotReachable) {
			if(num == 1){
				_lab.text = "当前没有网络连接";
				num ++;
			}else if(num == 2){
				_lab.text = "当前没有网络连接.";
				num ++;
			}else if(num == 3){
				_lab.text = "当前没有网络连接..";
				num ++;
			}else{
				_lab.text = "当前没有网络连接...";
				num = 1;
			}
			yield return new WaitForSeconds(1);
		}
		_lab.text = "网络已连接";
	}
	
	void onclick_btn(GameObject btn)
	{
		if (Application.internetReachability != NetworkReachability.NotReachable) {
			Destroy(this.gameObject);
		}
	}
}
