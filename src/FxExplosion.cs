/*
 * On collision, spawns an explosion effect and an optional sound, both cloned from shared objects
 * under /.FxObjects. They appear at the first contact point whose other collider is not named
 * HANCOCK.
 */
using System;
using UnityEngine;

[Serializable]
[AddComponentMenu("Scripts/FxExplosion")]
public class FxExplosion : MonoBehaviour
{
	public static GameObject fx_explosion;
	public static GameObject sfx_explosion;

	public void SpawnEffect(Collision collision)
	{
		// Both lookups are cached in static fields shared by every instance.
		if (!fx_explosion)
			fx_explosion = GameObject.Find("/.FxObjects/FxExplosion");

		if (!sfx_explosion)
			sfx_explosion = GameObject.Find("/.FxObjects/SfxExplosion");

		if (!fx_explosion)
		{
			enabled = false;
			return;
		}

		foreach (ContactPoint contact in collision.contacts)
		{
			// Contacts with the object named HANCOCK are skipped, so a collision touching only
			// that object spawns nothing.
			if (contact.otherCollider.gameObject.name != "HANCOCK")
			{
				GameObject particleEffect = XU.FxCloneActivate(fx_explosion, contact.point, Quaternion.identity);
				if (particleEffect)
					GameObject.Destroy(particleEffect, 10);

				if (sfx_explosion)
					XU.FxCloneActivate(sfx_explosion, contact.point, transform.rotation);

				break;
			}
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
