// The start: hosts the game's five levels on the engine stand-in, as the engine and the web page
// did. It builds the objects that each level's scripts look up or carry (with blank art), loads
// level 0 and steps frames until the last level has run for a moment.
using System;
using UnityEngine;

public static class Levels
{
	// Makes the objects of a path of names under parent (or at the root), reusing those that are
	// there, and adds the components to the last.
	public static GameObject Make(GameObject parent, string path, params Type[] components)
	{
		foreach (string name in path.Split('/'))
		{
			Transform found = parent ? parent.transform.Find(name) : null;
			if (!found)
			{
				found = new GameObject(name).transform;
				if (parent)
					found.parent = parent.transform;
			}
			parent = found.gameObject;
		}
		foreach (Type component in components)
			parent.AddComponent(component);
		return parent;
	}

	public static T Add<T>(GameObject o) where T : Component { return (T)o.AddComponent(typeof(T)); }

	public static GUIText Text(GameObject parent, string path, params Type[] components) { return Add<GUIText>(Make(parent, path, components)); }

	// A character: its CHARACTER child holds an Animation with every clip that XCharacterController plays.
	public static GameObject Character(string name)
	{
		GameObject character = Make(null, name);
		Animation animation = Add<Animation>(Make(character, "CHARACTER"));
		foreach (string[] layer in new XCharacterController().animations)
			foreach (string clip in layer)
				animation.AddClip(new AnimationClip(), clip);
		return character;
	}

	public static GameObject Criminal(string name)
	{
		GameObject criminal = Character(name);
		Make(criminal, "CHARACTER/CHR_palm_r");
		// The bot pushes its missile along the missile's x axis, which points along the bot's forward.
		Make(criminal, "POS_SCALE/LAUNCHER/Rocket_Buffer/MISSLE/MISSLE_TRAIL").transform.parent.localRotation = Quaternion.Euler(0, -90, 0);
		Make(criminal, "AIMRING/INSIDE", typeof(Renderer));
		Make(criminal, "AIMRING/OUTSIDE", typeof(Renderer));
		return criminal;
	}

	// The effect templates under /.FxObjects: each holds an inactive child that a clone sets free,
	// a SoundPlayer with a blank clip for the sounds.
	public static void Effects()
	{
		GameObject fx = Make(null, ".FxObjects");
		foreach (string effect in new[] { "FxDustBang", "FxExplosion" })
			Make(fx, effect + "/Particles").active = false;
		foreach (string sound in new[] { "SfxCannonBlast", "SfxRocketFly", "SfxBodyFall", "SfxPunch", "SfxExplosion", "SfxWaypoint", "SfxCarCrashCombo", "SfxCrow", "SfxElectricity" })
		{
			GameObject player = Make(fx, sound + "/Sound");
			Add<SoundPlayer>(player).clip = new AudioClip();
			player.active = false;
		}
	}

	public static void Loading()
	{
		Make(null, "XmlLoader", typeof(XmlLoader));
		Text(null, "Preloader", typeof(AsciiPreloaderBar));
	}

	public static void Instructions()
	{
		GameObject[] screens = new GameObject[3];
		for (int i = 0; i < screens.Length; i++)
		{
			screens[i] = Make(null, "Screen" + (i + 1));
			Text(screens[i], "Title");
			Text(screens[i], "Subtitle1");
		}
		Text(screens[1], "Subtitle2");
		InstructionRotation rotation = Add<InstructionRotation>(Make(null, "Instructions"));
		rotation.screens = screens;
		rotation.cycleTime = 2;
		Add<PreloaderBar>(Make(null, "PreloaderBar", typeof(GUITexture))).pbar = new[] { new Texture2D(), new Texture2D(), new Texture2D() };
		Add<AutoloadLevel>(Make(null, "Autoload")).loadDelay = 7;
	}

	public static void Ready()
	{
		GameObject screen = Make(null, "ReadyScreen", typeof(XMLReadyScreen));
		Text(screen, "Title");
		Text(screen, "Subtitle1");
		Add<AutoloadLevel>(Make(null, "Autoload")).loadDelay = 3;
	}

	public static void Game()
	{
		Make(null, "Game", typeof(XMainController));
		GameObject player = Character("HANCOCK");
		foreach (string hand in new[] { "CHR_palm_l", "CHR_palm_r" })
			Make(player, "CHARACTER/" + hand, typeof(XHitTrigger));
		for (int i = 1; i <= 5; i++)
			Criminal("CRIMINAL" + i).transform.position = new Vector3(i * 10, 0, 200);
		GameObject waypoints = Make(null, "FF/world/__WAYPOINTS");
		Make(waypoints, "Waypoint0/__SPAWNING_POINT", typeof(SpawningPointGizmo)).transform.position = new Vector3(0, 0, 30);
		for (int i = 1; i <= WaypointGameover.totalTriggers; i++)
			Make(waypoints, "Waypoint" + i, typeof(WaypointTrigger), typeof(WaypointGameover)).transform.position = new Vector3(0, 0, i * 40);
		Make(null, "..TEMPORARY");
		Make(null, "..SYSTEM");
		Effects();
		Text(null, "DebugMessages", typeof(DebugMessages));
		GameObject bar = Make(null, "UiScoreBar", typeof(XMLGameScreen), typeof(WaypointNotifier), typeof(ShellUpdate));
		Text(bar, "GameScoreLabel");
		Text(bar, "GameTollLabel");
		Text(bar, "GameScore", typeof(GameScore));
		Text(bar, "GameToll", typeof(GameToll));
		Text(bar, "GameTime", typeof(GameTime));
		Text(null, "UiHurry/FxHurryMessage");
		GameObject waypoint = Make(null, "UiWaypoint");
		Text(waypoint, "FxWaypointMessage");
		Text(waypoint, "FxWaypointCount");
		Text(null, "UiCheckpointsCleared");
	}

	public static void End()
	{
		Make(null, "Shell", typeof(ShellClear), typeof(ShellExitGame));
	}
}

public static class Program
{
	public static int Main()
	{
		Application.levels.AddRange(new Action[] { Levels.Loading, Levels.Instructions, Levels.Ready, Levels.Game, Levels.End });
		// The page's address: XmlLoader reads xml/ in its folder, where the build puts the texts file.
		Application.absoluteURL = "file://" + AppContext.BaseDirectory + "game.unity3d";
		Application.LoadLevel(0);
		for (int frame = 0; frame < 10000; frame++)
		{
			Engine.Step(0.1f);
			// Level 1 streams in over the first second, level 2 over the first ten, while level 1 shows.
			Application.streamProgress[1] = Math.Min(1, frame / 10f);
			Application.streamProgress[2] = Math.Min(1, frame / 100f);
			if (Application.loadedLevel == 4 && Time.timeSinceLevelLoad >= 1)
				return 0;
		}
		return 1;
	}
}
