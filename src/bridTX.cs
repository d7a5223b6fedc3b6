/*
 * Animates a bird while its AudioSource plays. A coroutine swaps two frames every 0.1 seconds on
 * both the NGUI sprite and the child SpriteRenderer. When playback stops, the coroutine is halted
 * and the first frame restored.
 */
using UnityEngine;
using System.Collections;

public class bridTX : MonoBehaviour
{
	public Sprite bridSprite1;
	public Sprite bridSprite2;

	private AudioSource _sourceObj;
	private UISprite _spriteObj;
	private SpriteRenderer _renderObj;
	public Coroutine coroutine;
	/// <summary>
	/// Keeps its value across runs, so a restart may begin on the second frame.
	/// </summary>
	private int i = 1;

	void Awake()
	{
		_sourceObj = GetComponent<AudioSource>();
		_spriteObj = GetComponent<UISprite>();
		_renderObj = GetComponentInChildren<SpriteRenderer>();
	}
	
	void Update()
	{
		if (_sourceObj.isPlaying) {
			// Keeping the handle ensures only one animation coroutine runs at a time.
			if(coroutine == null)
				coroutine = StartCoroutine(bridPlay());
		}else{
			if(coroutine != null){
				StopCoroutine(coroutine);
				coroutine = null;
				_spriteObj.spriteName = "图书馆-鸟";
				_renderObj.sprite = bridSprite1;
			}
		}
	}

	IEnumerator bridPlay()
	{
		while (true) {
			if(i == 1){
				_spriteObj.spriteName = "图书馆-鸟";
				_renderObj.sprite = bridSprite1;
				i = 2;
			}else{
				_spriteObj.spriteName = "图书馆-鸟2";
				_renderObj.sprite = bridSprite2;
				i = 1;
			}
			yield return new WaitForSeconds(0.1f);
		}
	}
}
