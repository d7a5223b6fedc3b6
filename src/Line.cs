/*
 * Records the mouse position every frame and, after the camera renders, draws the recent positions
 * as connected segments with GL; OnPostRender is only called on scripts attached to a camera.
 */
using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// 画线, 记录鼠标的每个帧的位置的信息并画线
/// </summary>
public class Line : MonoBehaviour
{

    public Material material;

    List<Vector3> lineInfo;

    void Start()
    {
        lineInfo = new List<Vector3>();
    }

    void Update()
    {
        lineInfo.Add(Input.mousePosition);
    }

    void OnPostRender()
    {
        if (!material)
        {
            Debug.Log("请给材质赋值");
            return;
        }

        material.SetPass(0);
        GL.LoadOrtho();
        GL.Begin(GL.LINES);

        // One point is dropped per render, which keeps the trail at about 500 points.
        if (lineInfo.Count > 500)
            lineInfo.RemoveAt(0);
        for (int i = 0, count = lineInfo.Count; i < count - 1; i++)
        {
            Vector3 start = lineInfo[i];
            Vector3 end = lineInfo[i + 1];
            DrawLine(start.x, start.y, end.x, end.y);

        }

        GL.End();

    }


    // 画线方法
    void DrawLine(float x1, float y1, float x2, float y2)
    {
        // Divides by screen size to map pixel positions into the 0 to 1 space set by GL.LoadOrtho;
        // x = 960 on a 1920-wide screen becomes 0.5.
        GL.Vertex(new Vector3(x1 / Screen.width, y1 / Screen.height, 0));
        GL.Vertex(new Vector3(x2 / Screen.width, y2 / Screen.height, 0));
    }
}
