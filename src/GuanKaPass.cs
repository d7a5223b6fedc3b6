/*
 * Lets the player jump to a level by typing its number. A value from 1 to 20 is saved as progress,
 * that level's mission data is loaded, and its scene is built off-screen to the right.
 */
using UnityEngine;

public class GuanKaPass : MonoBehaviour {
    public GameObject _btn;
    public UILabel _lab;

    private void Awake()
    {
        UIEventListener.Get(_btn).onClick = do_跳关;
    }

    private void do_跳关(GameObject go)
    {
        int num = common.get_int(_lab.text);
        if (num < 1 || num > 20)
        {
            return;
        }
        MainMgr._audioSource.Stop();
        SoundBase._soundlist.Clear();
        MainMgr._当前关卡序号 = num;//跳转序号

        Configure.set_GameData("player", MainMgr._当前关卡序号);
        MainMgr.mission = mission_datas.dict[MainMgr._当前关卡序号];
        GameObject go_场景 = GuanKaBase.do_创建下一关场景(MainMgr.mission, MainMgr._Mgr.transform);
        go_场景
            .transform
            .localPosition = new Vector3(1280, 0, 0);
        // This panel removes itself 6 seconds after the jump.
        Destroy(gameObject, 6f);
    }
}
