/*
 * Times two UI messages from one shared timestamp. WaypointUpdate shows the waypoint message,
 * hides the hurry message and restarts the clock. Update hides the waypoint message MESSAGE_FREQ
 * seconds later and shows the hurry message after MESSAGE_FREQ2 seconds without a reset. Start
 * caches both objects, hides them and restarts the clock.
 */
using UnityEngine;
using System;

[Serializable]
public class WaypointNotifier : MonoBehaviour
{
	public static GameObject ui_waypoint;
	public static GameObject ui_hurry;
	public static float MESSAGE_FREQ = 2.0f;
	public static float MESSAGE_FREQ2 = 10.0f;
	private static float lastUpdate = 0.0f;

	public void Start ()
	{
		if (!ui_waypoint)
			ui_waypoint = GameObject.Find ("UiWaypoint");
		if (!ui_hurry)
			ui_hurry = GameObject.Find ("UiHurry");
		lastUpdate = Time.timeSinceLevelLoad;
		if(ui_hurry)
			ui_hurry.SetActiveRecursively (false);
		if (ui_waypoint)
			ui_waypoint.SetActiveRecursively (false);
	}
	public static void WaypointUpdate ()
	{
		if(ui_hurry)
			ui_hurry.SetActiveRecursively (false);
		if (ui_waypoint)
			ui_waypoint.SetActiveRecursively (true);
		lastUpdate = Time.timeSinceLevelLoad;
	}
	public void Update ()
	{
		// With the defaults and a waypoint at t=0, the waypoint message hides at t=2 and restarts
		// the clock. The hurry message then shows at t=12 and hides at t=14, and it repeats every
		// 10 seconds for 2.
		if (Time.timeSinceLevelLoad - lastUpdate >= MESSAGE_FREQ)
		{
			if (ui_waypoint && ui_waypoint.active)
			{
				lastUpdate = Time.timeSinceLevelLoad;
				ui_waypoint.SetActiveRecursively (false);
			}
			if(ui_hurry)
					ui_hurry.SetActiveRecursively (false);
		}
		if (Time.timeSinceLevelLoad - lastUpdate >= MESSAGE_FREQ2)
		{
			lastUpdate = Time.timeSinceLevelLoad;
			if(ui_hurry)
					ui_hurry.SetActiveRecursively (true);
		}
	}
	public void Main () {}
}
