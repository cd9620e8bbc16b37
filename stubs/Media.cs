// Stand-in for the game engine's animation, sound, screen texts, textures, meshes, cameras, gizmos
// and quality settings (namespace UnityEngine). It renders nothing and plays no sound: animation
// states keep their weights, sounds their play time, and a GUIText prints "name: text" on standard
// output whenever its text changes (this is the stand-in's screen).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum WrapMode { Default, Once, Loop }
	public enum PlayMode { StopSameLayer, StopAll }
	public enum AnimationBlendMode { Blend, Additive }
	public enum QualityLevel { Fastest, Fast, Simple, Good, Beautiful, Fantastic }

	public sealed class AnimationClip : Object
	{
		public float length = 1;  // host-set
	}

	public sealed class AnimationState
	{
		internal AnimationClip clip;
		internal double playedAt;
		private float stateWeight;
		public WrapMode wrapMode;
		public AnimationBlendMode blendMode;
		public int layer;
		public float speed = 1;

		// A WrapMode.Once state ends after its clip's length at its speed.
		public float weight
		{
			get { return wrapMode == WrapMode.Once && Engine.time - playedAt >= clip.length / speed ? 0 : stateWeight; }
			set { stateWeight = value; }
		}

		public static implicit operator bool(AnimationState state) { return state != null; }
		internal AnimationState Copy() { return (AnimationState)MemberwiseClone(); }
	}

	public sealed class Animation : Behaviour
	{
		private Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

		internal override void Copied() { states = states.ToDictionary(s => s.Key, s => s.Value.Copy()); }

		public AnimationState this[string name]
		{
			get
			{
				AnimationState state;
				states.TryGetValue(name, out state);
				return state;
			}
		}

		public void AddClip(AnimationClip clip, string newName) { states[newName] = new AnimationState { clip = clip }; }  // host
		public void Play(string animation) { CrossFade(animation, 0, PlayMode.StopSameLayer); }
		public void CrossFade(string animation) { CrossFade(animation, 0.3f, PlayMode.StopSameLayer); }
		public void CrossFade(string animation, float fadeLength) { CrossFade(animation, fadeLength, PlayMode.StopSameLayer); }

		// The state takes weight 1 at once and the others of its layer (or all) drop to 0; a state
		// that is still playing goes on rather than restarting.
		public void CrossFade(string animation, float fadeLength, PlayMode mode)
		{
			AnimationState next = this[animation];
			if (!next)
				return;
			bool playing = next.weight > 0;
			foreach (AnimationState state in states.Values)
				if (mode == PlayMode.StopAll || state.layer == next.layer)
					state.weight = 0;
			next.weight = 1;
			if (!playing)
				next.playedAt = Engine.time;
		}
	}

	public sealed class AudioClip : Object
	{
		public float length = 1;  // host-set
	}

	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float pitch = 1, volume = 1, rolloffFactor = 1;
		public bool loop;
		private double playedAt = double.NegativeInfinity;

		public bool isPlaying { get { return playedAt > double.NegativeInfinity && (loop || Engine.time - playedAt < clip.length); } }
		public void Play() { playedAt = Engine.time; }
	}

	public sealed class GUIText : Behaviour
	{
		private string shown;

		public string text
		{
			get { return shown; }
			set
			{
				if (value != shown)
					Console.WriteLine(name + ": " + value);
				shown = value;
			}
		}
	}

	public sealed class GUITexture : Behaviour
	{
		public Texture texture;
	}

	public class Texture : Object { }

	public sealed class Texture2D : Texture { }

	// Nothing is decoded: a movie plays once started.
	public sealed class MovieTexture : Texture
	{
		public bool loop;
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
	}

	public sealed class Material : Object
	{
		public Color color = new Color(1, 1, 1, 1);
		public Texture mainTexture;
	}

	public sealed class Renderer : Component
	{
		public Material material = new Material();

		internal override void Copied() { material = new Material { color = material.color, mainTexture = material.mainTexture }; }
	}

	public sealed class Mesh : Object
	{
		private int[] indices = new int[0];
		public int[] triangles { get { return (int[])indices.Clone(); } set { indices = (int[])value.Clone(); } }
	}

	public sealed class MeshFilter : Component
	{
		public Mesh mesh;
	}

	public sealed class Camera : Behaviour
	{
		// The first enabled camera tagged MainCamera.
		public static Camera main
		{
			get { return Engine.objects.Where(o => o.tag == "MainCamera" && o.activeInHierarchy).Select(o => (Camera)o.GetComponent(typeof(Camera))).FirstOrDefault(c => c && c.enabled); }
		}
	}

	public static class Gizmos
	{
		public static Color color;
		public static List<Tuple<Color, Vector3, float>> wireSpheres = new List<Tuple<Color, Vector3, float>>();  // host reads

		public static void DrawWireSphere(Vector3 center, float radius) { wireSpheres.Add(Tuple.Create(color, center, radius)); }
	}

	public static class QualitySettings
	{
		public static QualityLevel currentLevel = QualityLevel.Good;

		public static void IncreaseLevel() { if (currentLevel < QualityLevel.Fantastic) currentLevel++; }
		public static void DecreaseLevel() { if (currentLevel > QualityLevel.Fastest) currentLevel--; }
	}

	public static class SystemInfo  // host-set
	{
		public static string graphicsDeviceName = "Stand-in renderer";
		public static bool supportsShadows, supportsRenderTextures, supportsImageEffects;
		public static int graphicsMemorySize;
	}
}
