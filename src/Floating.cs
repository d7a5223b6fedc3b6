/*
 * Bobs the object vertically around its starting local position: each frame the angle grows by
 * perRadian, giving a y offset of cos(angle) times radius.
 */
using UnityEngine;

/// <summary>
/// 上下浮动
/// </summary>
public class Floating : MonoBehaviour
{
    public float perRadian = 0.1f;
    public float radius = 10f;
    private float radian;
    private Vector3 oldPos;

    void Start()
    {
        oldPos = transform.localPosition;
    }

    void Update()
    {
        radian += perRadian;
        transform.localPosition = oldPos + new Vector3(0, Mathf.Cos(radian) * radius, 0);
    }
}
