using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from an empty engine, with the texts file read and the game's static state as a
// fresh start leaves it.
public abstract class GameTest
{
	protected GameTest()
	{
		Engine.Reset();
		XmlLoader.data = new XmlParser(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "xml", "hancock_ff.xml")));
		XCharacterController.score_points = XCharacterController.score_toll = XCharacterController.score_lives = 0;
		SoundPlayer.sources = null;
		SoundPlayer.MAX_SOURCES = 8;
		GameTime.gameTime = 180;
	}

	protected static T Get<T>(string path) where T : Component { return (T)GameObject.Find(path).GetComponent(typeof(T)); }

	protected static void Steps(int frames, float deltaTime = 0.1f)
	{
		for (int i = 0; i < frames; i++)
			Engine.Step(deltaTime);
	}

	// Loads the game's level from the start example, then starts its scripts.
	protected static void LoadGame()
	{
		Application.levels.AddRange(new Action[] { Levels.Game, () => { } });
		Application.LoadLevel(0);
		Steps(2);
	}

	protected static Collision Hit(params GameObject[] others)
	{
		return new Collision { contacts = others.Select(o => new ContactPoint { point = o.transform.position, otherCollider = o.collider }).ToArray() };
	}

	protected static GameObject[] Children(string path) { return GameObject.Find(path).transform.Cast<Transform>().Select(t => t.gameObject).ToArray(); }
}
