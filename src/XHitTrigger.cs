/*
 * While another collider stays inside this trigger, sends damage messages up this object's
 * hierarchy on every physics step, adding the explosive message only when the radius is positive.
 */
using System;
using UnityEngine;

[Serializable]
public class XHitTrigger : MonoBehaviour
{
	public float explosiveDamage = 8000f;

	public float explosiveRadius = 200f;

	public string owner = "UnspecifiedOwner";
	
	private object dbgout;

	public void OnTriggerStay(Collider other)
	{
		object[] args = new object[4] { other, explosiveDamage, explosiveRadius, other.bounds.center };
		SendMessageUpwards("DeliverDamage", args);
		if (explosiveRadius > 0)
		{
			SendMessageUpwards("DeliverExplosiveDamage", args);
		}
	}
}
