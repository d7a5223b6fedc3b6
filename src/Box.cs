/*
 * Wires a two-button dialog: confirm quits the application, cancel removes the dialog and, when
 * _backMain is set, returns to the Login scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Box : MonoBehaviour
{
	public GameObject _btn_确定;
	public GameObject _btn_取消;
	public UILabel _lab;
	public bool _backMain;

	void Awake()
	{
		UIEventListener.Get (_btn_确定).onClick = onclick_确认;
		UIEventListener.Get (_btn_取消).onClick = onclick_取消;
	}

	void onclick_确认(GameObject btn)
	{
		Application.Quit ();
	}

	void onclick_取消(GameObject btn)
	{
		// Destroy takes effect at the end of the frame, so the scene load below still runs.
		Destroy (this.gameObject);
		if (_backMain) {
			SceneManager.LoadScene ("Login");
		}
	}
}
