/*
 * Rotates the object each frame by speed degrees per second around each axis, scaled by the frame
 * time.
 */
using UnityEngine;
using System;

[Serializable]
public class TimeRotate : MonoBehaviour
{
	public Vector3 speed;
	public void Update ()
	{
		transform.Rotate (speed[0]*Time.deltaTime,speed[1]*Time.deltaTime,speed[2]*Time.deltaTime);
	}
	public void Main () {}
}
