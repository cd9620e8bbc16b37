/*
 * Plays a car crash effect at only the first contact point of each collision. The effect is cloned
 * from a shared object in /.FxObjects and destroyed ten seconds later.
 */
using System;
using UnityEngine;

[Serializable]
public class SfxCarCrash : MonoBehaviour
{
	public static GameObject soundEffect = null;

	public void SpawnEffect(Collision collision)
	{
		// The lookup is cached statically, so it runs once for all instances.
		if (!soundEffect)
			soundEffect = GameObject.Find("/.FxObjects/SfxCarCrashCombo");

		if (!soundEffect)
			return;

		foreach (ContactPoint contact in collision.contacts)
		{
			GameObject particleEffect = XU.FxCloneActivate(soundEffect, contact.point, Quaternion.identity);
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
