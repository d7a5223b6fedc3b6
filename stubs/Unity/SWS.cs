// Stand-in for the Simple Waypoint System: a path of points, and a mover that carries its object along
// the path on the engine's simulated time. Not SWS itself.
using DG.Tweening;
using UnityEngine;

namespace SWS
{
    public class PathManager : MonoBehaviour { public Vector3[] pathPoints = new Vector3[0]; }
    public class BezierPathManager : PathManager { }

    /// <summary>With TimeValue.time, speed is the seconds the whole path takes.</summary>
    public class splineMove : MonoBehaviour
    {
        public enum TimeValue { time, speed }
        public PathManager pathContainer;
        public TimeValue timeValue;
        public float speed = 1;
        public PathMode pathMode;
        public Ease easeType;
        public AxisConstraint lockRotation;
        public bool isLookAt;
        float t;
        bool moving;

        public void StartMove() { t = 0; moving = pathContainer != null && pathContainer.pathPoints.Length > 0; }

        void Update()
        {
            if (!moving) return;
            var points = pathContainer.pathPoints;
            float length = 0;
            for (int i = 1; i < points.Length; i++) length += Vector3.Distance(points[i - 1], points[i]);
            t += Time.deltaTime;
            float duration = speed;
            float along = (duration <= 0 ? 1 : Mathf.Clamp01(t / duration)) * length;
            Vector3 at = points[points.Length - 1];
            for (int i = 1; i < points.Length; i++)
            {
                float d = Vector3.Distance(points[i - 1], points[i]);
                if (along <= d && d > 0) { at = Vector3.Lerp(points[i - 1], points[i], along / d); break; }
                along -= d;
            }
            transform.position = at;
            if (t >= duration) moving = false;
        }
    }
}
