/*
 * Makes an icon act as a toggle: Awake caches its sprite, its label and a hidden child named
 * select, and each click flips that marker and plays a sound.
 */
using UnityEngine;

public class SelectIcon : MonoBehaviour {

    GameObject _gameObject;
    private UISprite _icon;
    private UILabel _lab;
    public UISprite _select;

    // Use this for initialization
    void Awake()
    {
        _gameObject = gameObject;
        _icon = _gameObject.GetComponent<UISprite>();
        _lab = _gameObject.GetComponentInChildren<UILabel>();
        _select = _gameObject.transform.Find("select").GetComponent<UISprite>();
        _select.enabled = false;
        UIEventListener.Get(_gameObject).onClick = onclick;
    }

    public void do_初始化数据(string name, string s_选项)
    {
        _gameObject.name = name;
        _lab.text = s_选项;
    }

    private void onclick(GameObject go )
    {
        _select.enabled = !_select.enabled;
        // The object's name is used as the sound path under sound/, so do_初始化数据 must run before
        // the first click.
        MainMgr._audioSource.clip = common.get_本地声音(_gameObject.name);
        MainMgr._audioSource.Play();
    }

}
