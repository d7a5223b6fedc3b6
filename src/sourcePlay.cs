/*
 * Fades the child named play in and out while this object's audio plays, and hides it when
 * playback stops.
 */
using UnityEngine;

public class sourcePlay : MonoBehaviour
{
	AudioSource source;
	GameObject obj;


	void Awake()
	{
		source = GetComponent<AudioSource> ();
		obj = transform.Find ("play").gameObject;
	}

	void Update()
	{
		if (source.isPlaying) {
			obj.GetComponent<TweenAlpha>().enabled = true;
		}else{
			// Checking enabled means the alpha is reset only once per stop.
			if(obj.GetComponent<TweenAlpha>().enabled){
				obj.GetComponent<TweenAlpha>().enabled = false;
				obj.GetComponent<UISprite>().alpha = 0;
			}
		}
	}
}
