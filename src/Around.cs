/*
 * Moves this object in a circle of radius aroundRadius around aroundPoint, advancing the angle by
 * angularSpeed degrees per second.
 */
using UnityEngine;

public class Around : MonoBehaviour
{
	public Transform aroundPoint;
	public float angularSpeed;
	public float aroundRadius;
	public float angled;

	void Start()
	{
		Vector3 vec = aroundPoint.rotation * Vector3.forward * aroundRadius;
		transform.position = new Vector3(vec.x, vec.z, aroundPoint.position.y);
	}

	void Update()
	{
		angled += angularSpeed * Time.deltaTime % 360;

		// Angle 0 puts the object straight above the centre and growing angles turn clockwise; at
		// 90 degrees the offset is (aroundRadius, 0).
		float pos_dx = aroundRadius*Mathf.Sin(angled * Mathf.PI / 180);//注意unity的sin和cos只能取弧度制
		float pos_dy = aroundRadius*Mathf.Cos(angled * Mathf.PI / 180);
		transform.position = new Vector3 (pos_dx , pos_dy , 0) + aroundPoint.position;
	}
}
