/*
 * Plays a clip through a static pool of shared channel objects, each with an AudioSource. The
 * first Start builds up to MAX_SOURCES channels under the system root and then sets MAX_SOURCES to
 * zero, so later instances add none. An instance with a clip skips playback when the main camera
 * is beyond MAX_RANGE. Otherwise, after a physics step, it hands the clip to the first idle
 * channel and retries at intervals while attempts remain. Such an instance removes itself on
 * success, when attempts run out, or after one second.
 */
using UnityEngine;
using System;
using System.Collections;

[Serializable]
public class SoundPlayer : MonoBehaviour
{
	public static int MAX_SOURCES = 8;
	public static float MAX_RANGE = 55f;
	public static float PLAY_ATTEMPT_DELAY = 0.18f;
	public AudioClip clip;
	public bool autoDestruct = true;
	public bool loop = false;
	public float volume = 0.5f;
	public float rolloffFactor = 0.5f;
	public int firstSource = 1;
	public static UnityScript.Lang.Array sources;
	public int playAttempts = 2;
	public IEnumerator Start ()
	{
		if (null == sources)
			sources = new UnityScript.Lang.Array();
		if (null == sources || !clip)
		{
			yield break;
		}
		else
		{
			// This removal fires even if nothing played, so the retries must fit within the
			// second.
			Destroy (this, 1);
			// i only numbers the channel names. The loop runs until the pool is full, and it is
			// skipped once MAX_SOURCES is zero.
			for (int i = 0; sources.length<MAX_SOURCES; )
			{
				GameObject source = new GameObject( ".SOUND_CHANNEL_" + i++ );
				source.transform.position = transform.position;
				source.transform.parent = XU.GetSysRoot();
				source.AddComponent( typeof(AudioSource) );
				if (!source.audio)
				{
					Debug.Log ("AUDIO SOURCES LIMIT " + sources.length);
					// Leaving here happens before MAX_SOURCES is zeroed, so the next instance
					// tries to fill the pool again.
					yield break;
				}
				else
					sources.Push( source );
			}
			if (MAX_SOURCES != 0)
				Debug.Log ("AUDIO SOURCES " + sources.length);
			MAX_SOURCES = 0;
			if (Camera.main)
					if ((Camera.main.transform.position - transform.position).magnitude>MAX_RANGE)
						yield break;
			yield return new WaitForFixedUpdate ();
			AttemptPlay ();
			yield break;
		}
	}
	public bool AttemptPlay ()
	{
		// With the default of 2 attempts, the first two calls search the channels, and a third
		// call only destroys the component.
		if (0>=playAttempts)
			Destroy (this);
		else
		{
			--playAttempts;
			// Channels before firstSource are never used by this instance. With the default of 1,
			// channel 0 is skipped.
			for (int i = firstSource; i<sources.length; ++i)
			{
				GameObject source = sources[i] as GameObject;
				if (source && source.audio)
					if (!(source.audio.isPlaying))
					{
						source.transform.position = transform.position;
						source.audio.clip = clip;
						source.audio.rolloffFactor = rolloffFactor;
						source.audio.volume = volume;
						source.audio.loop = loop;
						source.audio.Play ();
						playAttempts = 0;
						Destroy (this);
						return true;
					}
			}
			// When no channel is idle, the method calls itself again by name after the delay. It
			// returns false both here and when attempts are spent.
			Invoke ("AttemptPlay", PLAY_ATTEMPT_DELAY);
		}
		return false;
	}
	public void Main () {}
}
