/*
 * Holds scenery as a kinematic physics body until something hits it. It then lets the object fall,
 * adds the chosen effect components, can spread the same behavior to its children, and reparents
 * it under XU.GetTempRoot().
 */
using System;
using UnityEngine;

[Serializable]
[AddComponentMenu("Scripts/FxBecomeRigidbody")]
public class FxBecomeRigidbody : MonoBehaviour
{
	public bool breakApart = false;
	public bool addDustBangFx = true;
	public bool addCarCrashSfx = false;
	public bool addCrowSfx = false;
	public bool addElectricitySfx = false;
	public bool useBoxCollider = false;

	public void Start()
	{
		if (!collider)
		{
			if (useBoxCollider)
				gameObject.AddComponent("BoxCollider");
			else
			{
				gameObject.AddComponent("MeshCollider");
				((MeshCollider)collider).convex = true;
			}
		}

		if (!rigidbody)
			gameObject.AddComponent("Rigidbody");

		// The body stays kinematic until FallApart, so physics does not move the object before it
		// is hit.
		rigidbody.isKinematic = true;
	}

	public void FallApart(Collision collision)
	{
		// Unity still sends collision messages to disabled scripts, and FallApart disables this
		// one at its end, so each object falls apart only once.
		if (!enabled)
			return;

		rigidbody.isKinematic = false;

		if (addDustBangFx)
			gameObject.AddComponent("FxDustBang");

		if (addCarCrashSfx)
			gameObject.AddComponent("SfxCarCrash");

		if (addCrowSfx)
			gameObject.AddComponent("SfxCrow");

		if (addElectricitySfx)
			gameObject.AddComponent("SfxElectricity");

		if (breakApart)
		{
			var enumerator = transform.GetEnumerator();
			while (enumerator.MoveNext())
			{
				Transform target = (Transform)enumerator.Current;
				// Each child gets its own copy of this behavior, which carries over only the dust
				// setting.
				FxBecomeRigidbody rb = (FxBecomeRigidbody)target.gameObject.AddComponent("FxBecomeRigidbody");
				rb.addDustBangFx = addDustBangFx;

				if (!target.gameObject.rigidbody)
				{
					target.gameObject.AddComponent("Rigidbody");
				}

				target.gameObject.rigidbody.isKinematic = false;
			}
		}

		transform.DetachChildren();
		transform.parent = XU.GetTempRoot();

		// This is called once for each object that falls apart.
		XCharacterController.UpdateDamage();

		enabled = false;
	}

	public void OnCollisionEnter(Collision collision)
	{
		FallApart(collision);
	}

	public void Main()
	{
	}
}
