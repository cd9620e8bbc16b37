/*
 * Adjusts the global quality level from the measured frame rate and switches a reflections object
 * to match. Start clamps and applies the initial level, reports device details and calls
 * EnableReflections. Update averages the frame rate over windows that keep growing, then steps the
 * level down below loFrameRate or up above hiFrameRate within the set bounds. EnableReflections
 * runs again after each step.
 */
using System;
using UnityEngine;

[Serializable]
public class XPerformanceMonitor : MonoBehaviour
{
	public float updateInterval = 0.25f;

	/// <summary>
	/// With the defaults, windows last 0.25, 0.375 and 0.5625 seconds and keep growing, so later
	/// changes happen more slowly.
	/// </summary>
	public float intervalStretch = 1.5f;

	public QualityLevel initialQuality = QualityLevel.Fast;

	public QualityLevel minimumQuality = QualityLevel.Fastest;

	public QualityLevel maximumQuality = QualityLevel.Fantastic;

	public GameObject reflections;

	public QualityLevel minimumReflectionQuality = QualityLevel.Beautiful;
	
	public float loFrameRate = 10f;

	public float hiFrameRate = 30f;
	
	private float accum = 0f;

	private int frames = 0;

	private float timeleft;

	private object dbgout;

	public void Start()
	{
		GameObject debugObject = GameObject.Find("DebugMessages");
		if (debugObject)
		{
			dbgout = debugObject.GetComponent("DebugMessages");
		}
		if (Boo.Lang.Runtime.RuntimeServices.ToBool(dbgout))
		{
			UnityScript.Lang.UnityRuntimeServices.Invoke(dbgout, "DisplayMessage", new object[1] { "pm - performance monitor init" }, typeof(MonoBehaviour));
		}
		// Clamps the inspector value into the enum's range before it is applied.
		if (initialQuality < QualityLevel.Fastest)
		{
			initialQuality = QualityLevel.Fastest;
		}
		if (initialQuality > QualityLevel.Fantastic)
		{
			initialQuality = QualityLevel.Fantastic;
		}
		QualitySettings.currentLevel = initialQuality;
		timeleft = updateInterval;
		if (Boo.Lang.Runtime.RuntimeServices.ToBool(dbgout))
		{
			UnityScript.Lang.UnityRuntimeServices.Invoke(dbgout, "DisplayMessage", new object[1] { Boo.Lang.Runtime.RuntimeServices.op_Addition("pm - ", SystemInfo.graphicsDeviceName) }, typeof(MonoBehaviour));
			UnityScript.Lang.UnityRuntimeServices.Invoke(dbgout, "DisplayMessage", new object[1] { Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition("pm - video support: shadows ", SystemInfo.supportsShadows), "; render textures "), SystemInfo.supportsRenderTextures), "; image effects "), SystemInfo.supportsImageEffects), "; memory "), SystemInfo.graphicsMemorySize), "M") }, typeof(MonoBehaviour));
			// This device check and the drop to minimumQuality run only when the debug display
			// exists, while Update applies the same check in every window.
			if (SystemInfo.graphicsDeviceName.Substring(0, 5) == "Intel")
			{
				QualitySettings.currentLevel = minimumQuality;
				UnityScript.Lang.UnityRuntimeServices.Invoke(dbgout, "DisplayMessage", new object[1] { "pm - Intel graphics card detected; setting minimum quality level" }, typeof(MonoBehaviour));
			}
		}
		EnableReflections();
	}

	public void EnableReflections()
	{
		if (!reflections)
		{
			return;
		}
		// Reflections are on at minimumReflectionQuality and any higher level, and off below it.
		if (QualitySettings.currentLevel >= minimumReflectionQuality)
		{
			reflections.SetActiveRecursively(true);
			if (Boo.Lang.Runtime.RuntimeServices.ToBool(dbgout))
			{
				UnityScript.Lang.UnityRuntimeServices.Invoke(dbgout, "DisplayMessage", new object[1] { "pm - reflections enabled" }, typeof(MonoBehaviour));
			}
		}
		else
		{
			reflections.SetActiveRecursively(false);
			if (Boo.Lang.Runtime.RuntimeServices.ToBool(dbgout))
			{
				UnityScript.Lang.UnityRuntimeServices.Invoke(dbgout, "DisplayMessage", new object[1] { "pm - reflections disabled" }, typeof(MonoBehaviour));
			}
		}
	}

	public void Update()
	{
		timeleft -= Time.deltaTime;
		// Adds the rate of this frame scaled by timeScale: a 0.02 s frame at timeScale 1 adds 50,
		// and a frame at timeScale 0 adds nothing.
		accum += Time.timeScale / Time.deltaTime;
		frames = checked(frames + 1);
		if (!(timeleft > 0f))
		{
			// This is the mean of the rates of the window's frames; if every frame adds 50, fps is
			// 50, which is above the default hiFrameRate of 30.
			float fps = accum / frames;
			// No adapting happens on devices whose name starts with this five-character literal,
			// so they keep the level Start set.
			if (SystemInfo.graphicsDeviceName.Substring(0, 5) != "Intel")
			{
				if (fps < loFrameRate && QualitySettings.currentLevel > minimumQuality)
				{
					QualitySettings.DecreaseLevel();
					EnableReflections();
					if (Boo.Lang.Runtime.RuntimeServices.ToBool(dbgout))
					{
						UnityScript.Lang.UnityRuntimeServices.Invoke(dbgout, "DisplayMessage", new object[1] { Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition("pm - quality decreased to '", QualitySettings.currentLevel.ToString()), "'") }, typeof(MonoBehaviour));
					}
					if (Boo.Lang.Runtime.RuntimeServices.ToBool(dbgout) && QualitySettings.currentLevel == minimumQuality)
					{
						if (QualitySettings.currentLevel == QualityLevel.Fastest)
						{
							UnityScript.Lang.UnityRuntimeServices.Invoke(dbgout, "DisplayMessage", new object[1] { "pm - quality at lower hard limit" }, typeof(MonoBehaviour));
						}
						else
						{
							UnityScript.Lang.UnityRuntimeServices.Invoke(dbgout, "DisplayMessage", new object[1] { "pm - quality at lower soft limit" }, typeof(MonoBehaviour));
						}
					}
				}
				if (fps > hiFrameRate && QualitySettings.currentLevel < maximumQuality && QualitySettings.currentLevel < QualityLevel.Fantastic)
				{
					QualitySettings.IncreaseLevel();
					EnableReflections();
					if (Boo.Lang.Runtime.RuntimeServices.ToBool(dbgout))
					{
						UnityScript.Lang.UnityRuntimeServices.Invoke(dbgout, "DisplayMessage", new object[1] { Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition("pm - quality increased to '", QualitySettings.currentLevel.ToString()), "'") }, typeof(MonoBehaviour));
					}
				}
			}
			if (Boo.Lang.Runtime.RuntimeServices.ToBool(dbgout))
			{
				UnityScript.Lang.UnityRuntimeServices.Invoke(dbgout, "SetSubtitle", new object[1] { Boo.Lang.Runtime.RuntimeServices.op_Addition(fps.ToString("f2"), " fps") }, typeof(MonoBehaviour));
			}
			// The window grows, and then the counters reset, so each average covers only the
			// frames of one window.
			updateInterval *= intervalStretch;
			timeleft = updateInterval;
			accum = 0f;
			frames = 0;
		}
	}
}
