/*
 * Pushes this object's rigidbody away from a source object's position, then sends the source a
 * message to enable camera tracking of this object.
 */
using System;
using UnityEngine;

[Serializable]
public class XReceiveExplosiveDamage : MonoBehaviour
{
	public void ReceiveExplosiveDamage(object arg)
	{
		if (rigidbody)
		{
			// The argument is read by index as source, force and radius; both numbers are unboxed
			// as floats, and the upward modifier is fixed at 1.
			object source = Boo.Lang.Runtime.RuntimeServices.GetSlice(arg, string.Empty, new object[1] { 0 });
			object force = Boo.Lang.Runtime.RuntimeServices.GetSlice(arg, string.Empty, new object[1] { 1 });
			object radius = Boo.Lang.Runtime.RuntimeServices.GetSlice(arg, string.Empty, new object[1] { 2 });
			rigidbody.AddExplosionForce(Boo.Lang.Runtime.RuntimeServices.UnboxSingle(force), (Vector3)Boo.Lang.Runtime.RuntimeServices.GetProperty(Boo.Lang.Runtime.RuntimeServices.GetProperty(source, "transform"), "position"), Boo.Lang.Runtime.RuntimeServices.UnboxSingle(radius), 1f);
			UnityScript.Lang.UnityRuntimeServices.Invoke(source, "SendMessageUpwards", new object[2] { "EnableCameraTracking", gameObject }, typeof(MonoBehaviour));
		}
	}
}
