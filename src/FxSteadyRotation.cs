/*
 * Spins the object about its local y axis at speed degrees per second.
 */
using System;
using UnityEngine;

[Serializable]
public class FxSteadyRotation : MonoBehaviour
{
	public float speed = 30f;

	public void Update()
	{
		transform.Rotate(Vector3.up * speed * Time.deltaTime);
	}

	public void Main()
	{
	}
}
