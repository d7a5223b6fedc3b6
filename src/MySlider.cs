/*
 * Lets two thumbs share one object that carries two UISlider components. Pressing a thumb enables
 * the slider it belongs to and disables the other, so only that slider answers drags.
 */
using UnityEngine;

public class MySlider : MonoBehaviour {
    public GameObject _Thumb1;
    public GameObject _Thumb2;

    public GameObject _Lable1;
    public GameObject _Lable2;
    private Transform _transform;
	// Use this for initialization
	void Awake () {
        _transform = transform;
        UIEventListener.Get(_Thumb1).onPress = onClick频率起点;
        UIEventListener.Get(_Thumb2).onPress = onClick频率终点;
    }

    private void onClick频率起点( GameObject go , bool press)
    {
        if (press)
        {
            // The indexes follow the order in which the UISlider components sit on the object.
            // Releasing a thumb changes nothing.
            _transform.GetComponents<UISlider>()[0].enabled = true;
            _transform.GetComponents<UISlider>()[1].enabled = false;
        }
    }
    private void onClick频率终点(GameObject go, bool press)
    {
        if (press)
        {
            _transform.GetComponents<UISlider>()[0].enabled = false;
            _transform.GetComponents<UISlider>()[1].enabled = true;
        }
    }
}
