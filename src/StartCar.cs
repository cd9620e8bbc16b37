/*
 * On start, scales the two speed fields by 1000/3600, so 35 becomes about 9.72. When an object
 * named HANCOCK enters the trigger, it copies both speeds onto the armored car's XDriver. It also
 * disables itself after any entering collider.
 */
using UnityEngine;
using System;

[Serializable]
public class StartCar : MonoBehaviour
{
	public GameObject armoredCar;
	public float speedKpsX = 35f;
	public float speedKpsZ = 0f;
	public void Start ()
	{
		speedKpsX *=  1000f/60f/60f;
		speedKpsZ *=  1000f/60f/60f;
	}
	public void OnTriggerEnter (Collider other)
	{
		if (other.gameObject.name == "HANCOCK")
		{
			XDriver driverScript = armoredCar.GetComponent (typeof(XDriver)) as XDriver;
			if (!driverScript)
			{
				// If the car has no XDriver, the speeds stay unset and the trigger shuts off.
				Debug.Log ("internal situ: no gameobj specified");
				enabled = false;
				return;
			}
			driverScript.speedKpsX = speedKpsX;
			driverScript.speedKpsZ = speedKpsZ;
		}
		// This runs for every entering collider, HANCOCK or not.
		enabled = false;
	}
	public void Main () {}
}
