/*
 * Gives this projectile's collider a bouncy, frictionless material and, on collision, damages what
 * it hits. Contacts with the player object send a user damage message. Any other contact pushes
 * that body, sends a bot damage message and causes the projectile to be destroyed after the loop.
 */
using System;
using UnityEngine;
using System.Collections;

[Serializable]
public class XMissleDamageCollider : MonoBehaviour
{
	public object dbgout;

	public Transform trails;
	
	public void Start()
	{
		// The trail is searched for anywhere below this transform, not only among its direct
		// children.
		trails = deepSearch(transform, "MISSLE_TRAIL");
		// A new PhysicMaterial is assigned first, so the following changes apply to this
		// collider's own material.
		Boo.Lang.Runtime.RuntimeServices.SetProperty(collider, "material", new PhysicMaterial());
		object material = Boo.Lang.Runtime.RuntimeServices.GetProperty(collider, "material");
		Boo.Lang.Runtime.RuntimeServices.SetProperty(material, "bouncyness", 1);
		UnityScript.Lang.UnityRuntimeServices.PropagateValueTypeChanges(new UnityScript.Lang.UnityRuntimeServices.ValueTypeChange[1] { new UnityScript.Lang.UnityRuntimeServices.MemberValueTypeChange(collider, "material", material) });
		material = Boo.Lang.Runtime.RuntimeServices.GetProperty(collider, "material");
		Boo.Lang.Runtime.RuntimeServices.SetProperty(material, "dynamicFriction", 0);
		UnityScript.Lang.UnityRuntimeServices.PropagateValueTypeChanges(new UnityScript.Lang.UnityRuntimeServices.ValueTypeChange[1] { new UnityScript.Lang.UnityRuntimeServices.MemberValueTypeChange(collider, "material", material) });
		material = Boo.Lang.Runtime.RuntimeServices.GetProperty(collider, "material");
		// Minimum combine takes the lower friction of the two colliders, which is zero here, and
		// Maximum combine takes the higher bounciness.
		Boo.Lang.Runtime.RuntimeServices.SetProperty(material, "frictionCombine", PhysicMaterialCombine.Minimum);
		UnityScript.Lang.UnityRuntimeServices.PropagateValueTypeChanges(new UnityScript.Lang.UnityRuntimeServices.ValueTypeChange[1] { new UnityScript.Lang.UnityRuntimeServices.MemberValueTypeChange(collider, "material", material) });
		material = Boo.Lang.Runtime.RuntimeServices.GetProperty(collider, "material");
		Boo.Lang.Runtime.RuntimeServices.SetProperty(material, "bounceCombine", PhysicMaterialCombine.Maximum);
		UnityScript.Lang.UnityRuntimeServices.PropagateValueTypeChanges(new UnityScript.Lang.UnityRuntimeServices.ValueTypeChange[1] { new UnityScript.Lang.UnityRuntimeServices.MemberValueTypeChange(collider, "material", material) });
	}

	public void OnCollisionEnter(Collision collisionInfo)
	{
		// Stays true only if every contact in this collision was with the player object.
		bool hitOnlyUser = true;
		ContactPoint[] contacts = collisionInfo.contacts;
		for (int i = 0; i < contacts.Length; i = checked(i + 1))
		{
			ContactPoint contactPoint = contacts[i];
			if (!Boo.Lang.Runtime.RuntimeServices.EqualityOperator(Boo.Lang.Runtime.RuntimeServices.GetProperty(Boo.Lang.Runtime.RuntimeServices.GetProperty(contactPoint.otherCollider, "gameObject"), "name"), "HANCOCK"))
			{
				if (Boo.Lang.Runtime.RuntimeServices.ToBool(Boo.Lang.Runtime.RuntimeServices.GetProperty(contactPoint.otherCollider, "rigidbody")))
				{
					// When the hit collider has a rigidbody, it is pushed with force 50 from the
					// contact point, radius 20 and an upward modifier of 2.
					UnityScript.Lang.UnityRuntimeServices.Invoke(Boo.Lang.Runtime.RuntimeServices.GetProperty(contactPoint.otherCollider, "rigidbody"), "AddExplosionForce", new object[4] { 50, contactPoint.point, 20, 2 }, typeof(MonoBehaviour));
				}
				UnityScript.Lang.UnityRuntimeServices.Invoke(Boo.Lang.Runtime.RuntimeServices.GetProperty(contactPoint.otherCollider, "gameObject"), "SendMessageUpwards", new object[3] { "BotReceiveDamage", gameObject, SendMessageOptions.DontRequireReceiver }, typeof(MonoBehaviour));
				hitOnlyUser = false;
			}
			else
			{
				UnityScript.Lang.UnityRuntimeServices.Invoke(Boo.Lang.Runtime.RuntimeServices.GetProperty(contactPoint.otherCollider, "gameObject"), "SendMessageUpwards", new object[3] { "UserReceiveDamage", gameObject, SendMessageOptions.DontRequireReceiver }, typeof(MonoBehaviour));
			}
		}
		if (!hitOnlyUser)
		{
			// The projectile is destroyed only after the loop, so every contact is still handled.
			UnityEngine.Object.Destroy(gameObject);
		}
	}
	
	/// <summary>
	/// Tries Find on t first, then recurses depth first into each child and returns the first
	/// match, or null. For a target under the second child, the whole subtree of the first child is
	/// searched before it.
	/// </summary>
	public static Transform deepSearch(Transform t, string s)
	{
		Transform found = t.Find(s);
		if (found)
		{
			return found;
		}
		IEnumerator enumerator = UnityScript.Lang.UnityRuntimeServices.GetEnumerator(t);
		while (enumerator.MoveNext())
		{
			Transform child = (Transform)Boo.Lang.Runtime.RuntimeServices.Coerce(enumerator.Current, typeof(Transform));
			found = deepSearch(child, s);
			UnityScript.Lang.UnityRuntimeServices.Update(enumerator, child);
			if (found)
			{
				return found;
			}
		}
		return null;
	}
}
