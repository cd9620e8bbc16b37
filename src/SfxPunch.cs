/*
 * On each collision, finds and caches the shared punch sound object, then clones it once at the
 * first contact point. SpawnEffect is static, so it is also callable without an instance.
 */
using UnityEngine;
using System;

[Serializable]
public class SfxPunch : MonoBehaviour
{
	public static GameObject soundEffect;
	public static void SpawnEffect (Collision collision)
	{
		if (null == soundEffect)
			soundEffect = GameObject.Find ("/.FxObjects/SfxPunch");
		if (null == soundEffect)
			return;
		foreach (ContactPoint contact in collision.contacts)
		{
			GameObject go = XU.FxCloneActivate( soundEffect, contact.point, Quaternion.identity );
			// A returned clone is destroyed after 10 seconds, and a null result is skipped.
			if (null != go)
				Destroy( go, 10 );
			break;
		}
	}
	public void OnCollisionEnter (Collision collision)
	{
		SpawnEffect (collision);
	}
	public void Main() {}
}
