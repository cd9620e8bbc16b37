/*
 * Spawns a dust effect at only the first contact point of each collision. The effect is cloned
 * from a shared object found under /.FxObjects and destroyed ten seconds later.
 */
using System;
using UnityEngine;

[Serializable]
public class FxDustBang : MonoBehaviour
{
	public static GameObject dustEffect = null;

	public void SpawnEffect(Collision collision)
	{
		// The lookup is cached in a static field, so it runs once for all instances unless the
		// object is missing.
		if (!dustEffect)
			dustEffect = GameObject.Find("/.FxObjects/FxDustBang");

		if (!dustEffect)
			return;

		foreach (ContactPoint contact in collision.contacts)
		{
			GameObject particleEffect = XU.FxCloneActivate(dustEffect, contact.point, Quaternion.identity);
			if (particleEffect)
				GameObject.Destroy(particleEffect, 10);

			break;
		}
	}

	public void OnCollisionEnter(Collision collision)
	{
		SpawnEffect(collision);
	}

	public void Main()
	{
	}
}
