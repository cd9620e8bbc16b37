/*
 * Moves this object at a constant speed along X and Z each frame. At a symmetric limit on one axis
 * it either wraps the object to the opposite side or stops it.
 */
using System;
using UnityEngine;

[Serializable]
public class XDriver : MonoBehaviour
{
	public float speedKpsX = 30f;

	public float speedKpsZ = 0f;

	public float mass = 1f;

	public int xLimit = 150;

	public bool wrapAround = true;

	public bool vertical = false;

	public void Start()
	{
		// Both speeds are scaled by 1000/3600 once, so the default 30 becomes about 8.33 units per
		// second.
		speedKpsX *= 1000f / 60f / 60f;
		speedKpsZ *= 1000f / 60f / 60f;
	}

	public void Update()
	{
		float x = (transform.position.x + speedKpsX * Time.deltaTime);
		Vector3 position = transform.position;
		position.x = x;
		transform.position = position;
		float z = (transform.position.z + speedKpsZ * Time.deltaTime);
		position = transform.position;
		position.z = z;
		transform.position = position;
		if (wrapAround)
		{
			// With vertical set, only Z is tested against the limit and X runs unbounded.
			if (vertical)
			{
				if (transform.position.z > xLimit)
				{
					position = transform.position;
					// Past +xLimit the object jumps to -xLimit, so with the default limit a
					// position of 151 becomes -150.
					position.z = xLimit * -1;
					transform.position = position;
				}
				if (transform.position.z < xLimit * -1)
				{
					position = transform.position;
					position.z = xLimit;
					transform.position = position;
				}
				return;
			}
			if (transform.position.x > xLimit)
			{
				position = transform.position;
				position.x = xLimit * -1;
				transform.position = position;
			}
			if (transform.position.x < xLimit * -1)
			{
				position = transform.position;
				position.x = xLimit;
				transform.position = position;
			}
		}
		else if (vertical)
		{
			if (transform.position.z > xLimit)
			{
				// Without wrapping, crossing either limit zeroes both speed fields, so the object
				// stays stopped in every later frame.
				speedKpsX = speedKpsZ = 0f;
			}
			if (transform.position.z < xLimit * -1)
			{
				speedKpsX = speedKpsZ = 0f;
			}
		}
		else
		{
			if (transform.position.x > xLimit)
			{
				speedKpsX = speedKpsZ = 0f;
			}
			if (transform.position.x < xLimit * -1)
			{
				speedKpsX = speedKpsZ = 0f;
			}
		}
	}
}
