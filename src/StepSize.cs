/*
 * Steps an integer on a label up and down with plus and minus buttons, starting from the label
 * text, which int.Parse must accept.
 */
using UnityEngine;

public class StepSize : MonoBehaviour {
    public GameObject _步长_btnAdd;
    public GameObject _步长_btnDec;
    public UILabel _步长_Lable;
    private int _步长;
	// Use this for initialization
	void Awake () {
        UIEventListener.Get(_步长_btnAdd).onClick = onClickAdd;
        UIEventListener.Get(_步长_btnDec).onClick = onClickDec;
        _步长 = int.Parse(_步长_Lable.text);
    }
	
    private void onClickAdd(GameObject go)
    {
        // Add stops once the value is above 2 and Dec once it is below 2, so a value that starts
        // between 1 and 3 stays within that range.
        if (_步长 > 2)
        {
            return;
        }
        this._步长++;
        _步长_Lable.text = _步长.ToString();
    }

    private void onClickDec(GameObject go)
    {
        if (_步长 < 2 )
        {
            return;
        }
        this._步长--;
        _步长_Lable.text = _步长.ToString();
    }
}
