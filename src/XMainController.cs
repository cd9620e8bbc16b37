/*
 * Gives the player object a user-driven XCharacterController, clones each template named in
 * criminals as an enemy, and records the enemy count. SpawnEnemy caches a spawning point, clones
 * the template there and prepares the clone's missile child.
 */
using System;
using UnityEngine;

[Serializable]
public class XMainController : MonoBehaviour
{
	public void Start()
	{
		GameObject user = GameObject.Find("HANCOCK");
		XCharacterController xCharacterController = null;
		// If the player object is absent, the enemies are still spawned.
		if (user)
		{
			xCharacterController = (XCharacterController)user.AddComponent("XCharacterController");
			xCharacterController.user = true;
			xCharacterController.aniAccel = 1f;
		}
		for (int i = 0; i < UnityScript.Lang.Extensions.get_length(criminals); i = checked(i + 1))
		{
			string criminal = criminals[Boo.Lang.Runtime.RuntimeServices.NormalizeArrayIndex(criminals, i)];
			// Each clone is named after its template plus ".0", so CRIMINAL1 is spawned as
			// CRIMINAL1.0.
			SpawnEnemy(criminal, Boo.Lang.Runtime.RuntimeServices.op_Addition(criminal, ".0"));
		}
		// The count is the array length, five here, even when a spawn returns null.
		XCharacterController.enemy_count = UnityScript.Lang.Extensions.get_length(criminals);
	}
	
	public static string[] criminals = new string[5] { "CRIMINAL1", "CRIMINAL2", "CRIMINAL3", "CRIMINAL4", "CRIMINAL5"};
	
	public static GameObject spawningPoint;
	
	/// <summary>
	/// A falsy argument keeps the current point, so a failed lookup does not clear it.
	/// </summary>
	public static void SetNewSpawningPoint(object obj)
	{
		if (Boo.Lang.Runtime.RuntimeServices.ToBool(obj))
		{
			spawningPoint = (GameObject)Boo.Lang.Runtime.RuntimeServices.Coerce(obj, typeof(GameObject));
		}
	}
	
	public static GameObject SpawnEnemy(object templateName, object objectName)
	{
		// The point is looked up by path only while it is unset, and every later spawn reuses it.
		if (!spawningPoint)
		{
			SetNewSpawningPoint(GameObject.Find("/FF/world/__WAYPOINTS/Waypoint0/__SPAWNING_POINT"));
		}
		if (!spawningPoint)
		{
			Debug.Log("internal situ: expected spawning point missing");
			return null;
		}
		GameObject enemy = GameObject.Find((string)Boo.Lang.Runtime.RuntimeServices.Coerce(templateName, typeof(string)));
		if (!enemy)
		{
			Debug.Log(Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Addition", Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Addition", Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Addition", "internal situ: no template ", templateName), " while building "), objectName));
			return null;
		}
		enemy = XU.CloneActivate(enemy, spawningPoint.transform.position, spawningPoint.transform.rotation);
		object controller = enemy.AddComponent("XCharacterController");
		if (!Boo.Lang.Runtime.RuntimeServices.ToBool((controller)))
		{
			Debug.Log("internal situ: no controller");
			return null;
		}
		Boo.Lang.Runtime.RuntimeServices.SetProperty(controller, "templateName", templateName);
		Boo.Lang.Runtime.RuntimeServices.SetProperty(controller, "criminal", true);
		Boo.Lang.Runtime.RuntimeServices.SetProperty(controller, "aniAccel", 1f);
		enemy.name = (string)Boo.Lang.Runtime.RuntimeServices.Coerce(objectName, typeof(string));
		// The missile is found under the temporary root by the clone's new name, so the rename
		// must come first.
		GameObject missile = GameObject.Find(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition("/..TEMPORARY/", enemy.name), "/POS_SCALE/LAUNCHER/Rocket_Buffer/MISSLE"));
		if (missile)
		{
			// Deactivating recursively and then reactivating the missile alone leaves the missile
			// on and all its children off.
			missile.gameObject.SetActiveRecursively(false);
		}
		if (missile)
		{
			missile.gameObject.active = true;
		}
		if (!missile)
		{
			Debug.Log("internal situ: expected fx missng");
			return null;
		}
		return enemy;
	}
}
