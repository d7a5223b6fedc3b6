// Stand-ins for two renderer parts: the 2DxFX clipping effect and the camera blur. Fields only.
using UnityEngine;

public class _2dxFX_Clipping : MonoBehaviour { public float _ClipUp; }

public class MyDepthOfField : MonoBehaviour
{
    public int BlurIterations = 3;
    public float BlurSpreadSize = 3;
}
