/*
 * Shows a progress bar's value as a number on this object's UILabel, mapped inversely between _起始值
 * and _终值; the two public methods serve as bar change callbacks.
 */
using UnityEngine;
using System;

public class MyLable : MonoBehaviour {
    public float _起始值;
    public float _终值 = 100;
    // Use this for initialization
    void Start () {
    }

    // Update is called once per frame
    void Update () {
	
	}
    public void do_改变()
    {
        if (UIProgressBar.current != null)
        {
            // Bar value 0 shows _终值 and value 1 shows _起始值. For example, with 0 and 100, a value
            // of 0.25 shows 75.
            transform.GetComponent<UILabel>().text = Mathf.RoundToInt((1- UIProgressBar.current.value) * (_终值 - _起始值) + _起始值).ToString();
        }
    }
    public void do_改变小数()
    {
        if (UIProgressBar.current != null)
        {
            transform.GetComponent<UILabel>().text = Math.Round((1 - UIProgressBar.current.value) * (_终值 - _起始值) + _起始值, 2).ToString();
        }
        
    }
}
