/*
 * Turns this object each frame so that its forward axis faces a target. When no target is
 * assigned, it uses the object tagged MainCamera.
 */
using System;
using UnityEngine;

[Serializable]
[AddComponentMenu("HANCOCK/Billboard")]
public class FxBillboard : MonoBehaviour
{
	public GameObject target = null;
	public float damping = 1f;

	public void LateUpdate()
	{
		if (target)
		{
			var rotation = Quaternion.LookRotation(target.transform.position - transform.position);
			transform.rotation = Quaternion.Slerp(transform.rotation, rotation, Mathf.Min(1, Time.deltaTime * damping));
		}
	}

	public void Start()
	{
		if (!target)
			target = GameObject.FindWithTag("MainCamera");
	}

	public void Main()
	{
	}
}
