/*
 * Colours a sprite by progress: values above 0 and below 0.7 use colors[0], and 0.7 to 1 use
 * colors[1], keeping the sprite's own alpha.
 */
using UnityEngine;

public class MyColor : MonoBehaviour
{
	public UISprite sprite;
	public Color[] colors = new Color[]{Color.red, Color.green};
	private UIProgressBar mBar;
	private UIBasicSprite mSprite;

	void Start ()
	{
		mBar = GetComponent<UIProgressBar>();
		mSprite = GetComponent<UIBasicSprite>();
		// Runs once at start so the colour is right before the first frame.
		Update ();
	}

	void Update ()
	{
		if (sprite == null || colors.Length == 0) return;

		// Falls back to this object's sprite fill amount when there is no progress bar.
		float val = (mBar != null) ? mBar.value : mSprite.fillAmount;
		Color cc = colors[0];
		if (val > 0f && val < 0.7) {
			cc = colors [0];
			cc.a = sprite.color.a;
			sprite.color = cc;
		}
		if (val >= 0.7 && val <= 1.0f) {
			cc = colors [1];
			cc.a = sprite.color.a;
			sprite.color = cc;
		}
	}
}
