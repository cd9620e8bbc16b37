/*
 * Plays a footstep sound at this object's position each time another collider enters its trigger.
 * The sound plays from a temporary object that is destroyed after the clip's length, and a message
 * goes to the debug display when one was found.
 */
using System;
using UnityEngine;

[Serializable]
public class XFootFall : MonoBehaviour
{
	public AudioClip clip;

	private object dbgout;

	public void OnTriggerEnter(Collider other)
	{
		GameObject container = new GameObject("ZAudioSourceContainer");
		container.transform.position = transform.position;
		// Each trigger entry creates its own container, so overlapping steps play separately.
		container.AddComponent(typeof(AudioSource));
		container.audio.clip = clip;
		container.audio.pitch = 0.1f;
		container.audio.volume = 0.1f;
		container.audio.rolloffFactor = 0.33f;
		container.audio.Play();
		UnityEngine.Object.Destroy(container, clip.length);
		if (Boo.Lang.Runtime.RuntimeServices.ToBool(dbgout))
		{
			UnityScript.Lang.UnityRuntimeServices.Invoke(dbgout, "DisplayMessage", new object[1] { Boo.Lang.Runtime.RuntimeServices.op_Addition("sfx_footfall @ ", transform.position.ToString()) }, typeof(MonoBehaviour));
		}
		if (Boo.Lang.Runtime.RuntimeServices.ToBool(dbgout))
		{
			UnityScript.Lang.UnityRuntimeServices.Invoke(dbgout, "DisplayMessage", new object[1] { Boo.Lang.Runtime.RuntimeServices.op_Addition("sfx_footfall on ", other.gameObject.ToString()) }, typeof(MonoBehaviour));
		}
	}

	public void OnTriggerStay(Collider other)
	{
	}

	public void OnTriggerExit(Collider other)
	{
	}

	public void Start()
	{
		// Looks up the debug display once; if no object has that name, Find returns null and this
		// line throws.
		dbgout = GameObject.Find("DebugMessages").GetComponent("DebugMessages");
	}
}
