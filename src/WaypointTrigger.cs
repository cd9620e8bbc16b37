/*
 * When HANCOCK enters, clones the cached waypoint effect at this trigger's position and rotation.
 * It then notifies WaypointNotifier and XCharacterController and destroys its own game object.
 */
using UnityEngine;
using System;

[Serializable]
public class WaypointTrigger : MonoBehaviour
{
	public static GameObject sfx_waypoint;
	public void Start ()
	{
		// The effect object is looked up once and cached in a static field shared by all
		// waypoints.
		if (!sfx_waypoint)
			sfx_waypoint = GameObject.Find ("/.FxObjects/SfxWaypoint");
	}
	public void OnTriggerEnter (Collider other)
	{
		if (other && other.gameObject.name == "HANCOCK")
		{
			if (sfx_waypoint)
				XU.FxCloneActivate( sfx_waypoint, transform.position, transform.rotation );
			WaypointNotifier.WaypointUpdate ();
			XCharacterController.UpdateWaypointScore ();
			Destroy (gameObject);
			enabled = false;
		}
	}
	public void Main () {}
}
