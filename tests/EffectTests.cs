/*
 * Builds small scenes from bare objects with Levels.Make and Levels.Add, or loads the game level,
 * then steps the engine. It then checks the positions, rotations, sounds, meshes and settings that
 * the scripts produce. Many checks are worked numbers: a step's deltaTime times a speed gives a
 * distance or an angle, and Steps counts frames of 0.1 s unless told otherwise. Effects and sounds
 * that scripts create are found as children of ..TEMPORARY or ..SYSTEM. When a test does not load
 * the game, it has to make those parents itself first.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// Scenery, effects, sounds, cars, waypoints, cameras, meshes and the performance monitor.
public class EffectTests : GameTest
{
	/// <summary>
	/// Gives the object's forward direction in world space, from its rotation alone.
	/// </summary>
	private static Vector3 Forward(GameObject o) { return o.transform.rotation * Vector3.forward; }

	[Fact]
	public void SceneryFallsApartOnceWhenHitAddingToTheToll()
	{
		// This object is made first because the broken lamp is expected to end up under it.
		Levels.Make(null, "..TEMPORARY");
		GameObject lamp = Levels.Make(null, "Lamp");
		GameObject pole = Levels.Make(lamp, "Pole");
		Levels.Add<FxBecomeRigidbody>(lamp).breakApart = true;
		// Before any hit, the first step gives the lamp a convex MeshCollider and a kinematic
		// Rigidbody.
		Engine.Step(0.1f);
		Assert.True(((MeshCollider)lamp.collider).convex);
		Assert.True(lamp.rigidbody.isKinematic);
		// There are two hits, but the toll rises only once, by 2000. The child pole gets its own
		// FxBecomeRigidbody and a non-kinematic rigidbody, and is moved to the root.
		lamp.SendMessage("OnCollisionEnter", new Collision());
		lamp.SendMessage("OnCollisionEnter", new Collision());
		Assert.False(lamp.rigidbody.isKinematic);
		Assert.NotNull(lamp.GetComponent("FxDustBang"));
		Assert.NotNull(pole.GetComponent("FxBecomeRigidbody"));
		Assert.False(pole.rigidbody.isKinematic);
		Assert.Null(pole.transform.parent);
		Assert.Equal("..TEMPORARY", lamp.transform.parent.name);
		Assert.Equal(2000, XCharacterController.score_toll);
	}

	[Fact]
	public void CollisionEffectsAppearAtTheFirstContactAndTheExplosionSkipsThePlayer()
	{
		Levels.Make(null, "..TEMPORARY");
		Levels.Effects();
		GameObject player = Levels.Make(null, "HANCOCK", typeof(BoxCollider));
		GameObject wall = Levels.Make(null, "Wall", typeof(BoxCollider));
		wall.transform.position = new Vector3(5, 0, 0);
		GameObject car = Levels.Make(null, "Car", typeof(FxDustBang), typeof(FxExplosion), typeof(SfxCarCrash), typeof(SfxCrow), typeof(SfxElectricity), typeof(SfxPunch));
		// The contacts are at the player, at the origin, and at the wall, at x = 5. Particles are
		// expected at both points, with five sounds at the origin and one at the wall.
		car.SendMessage("OnCollisionEnter", Hit(player, wall));
		Steps(3);
		GameObject[] made = Children("/..TEMPORARY");
		Assert.Equal(new[] { new Vector3(), wall.transform.position }, made.Where(o => o.name == "Particles").Select(o => o.transform.position));
		Assert.Equal(5, made.Count(o => o.name == "Sound" && o.transform.position.x == 0));
		Assert.Equal(1, made.Count(o => o.name == "Sound" && o.transform.position.x == 5));
		// A second hit brings the four other sounds again, ten in all, but no more crows.
		car.SendMessage("OnCollisionEnter", Hit(wall));
		Steps(5);
		Assert.Equal(10, Children("/..TEMPORARY").Count(o => o.name == "Sound"));
	}

	[Fact]
	public void BillboardFacesTheMainCamera()
	{
		GameObject camera = Levels.Make(null, "Camera");
		camera.tag = "MainCamera";
		camera.transform.position = new Vector3(3, 4, 0);
		GameObject sign = Levels.Make(null, "Sign");
		// A damping of 10 turns it all the way in a tenth of a second.
		Levels.Add<FxBillboard>(sign).damping = 10;
		Engine.Step(0.1f);
		// With the camera at (3, 4, 0) and the sign at the origin, the unit direction is (0.6,
		// 0.8, 0), a 3-4-5 triangle. The forward must match it to three places.
		Assert.Equal(0.6f, Forward(sign).x, 3);
		Assert.Equal(0.8f, Forward(sign).y, 3);
	}

	[Fact]
	public void SteadyAndTimedRotationsSpinBySpeedTimesTime()
	{
		GameObject wheel = Levels.Make(null, "Wheel", typeof(FxSteadyRotation));
		TimeRotate fan = Levels.Add<TimeRotate>(Levels.Make(null, "Fan"));
		fan.speed = new Vector3(0, 90, 0);
		// In one 1 s step, the wheel's forward x of 0.5 means a 30 degree turn. The fan's 90
		// degrees per second about y turns its forward fully to +x.
		Engine.Step(1);
		Assert.Equal(0.5f, Forward(wheel).x, 3);
		Assert.Equal(1f, Forward(fan.gameObject).x, 3);
	}

	[Fact]
	public void MovieTexturesPlayAndLoop()
	{
		MovieTexture intro = new MovieTexture(), wall = new MovieTexture();
		Levels.Add<GUITexture>(Levels.Make(null, "Intro", typeof(FxPlayMovieTexture))).texture = intro;
		Levels.Add<Renderer>(Levels.Make(null, "Screen", typeof(XVideoPlayer))).material.mainTexture = wall;
		// One step starts both movies, and only the wall texture has to loop.
		Engine.Step(0.1f);
		Assert.True(intro.isPlaying);
		Assert.True(wall.isPlaying);
		Assert.True(wall.loop);
	}

	[Fact]
	public void SoundPlayerPlaysOnAFreePooledChannelAndRetriesWhileAllAreBusy()
	{
		Levels.Make(null, "..SYSTEM");
		AudioClip bang = new AudioClip(), crash = new AudioClip();
		Levels.Add<SoundPlayer>(Levels.Make(null, "Bang")).clip = bang;
		// The eight channels come from MAX_SOURCES, which GameTest resets to 8, and are named
		// .SOUND_CHANNEL_0 to .SOUND_CHANNEL_7. The first clip is expected on channel 1.
		Steps(2);
		GameObject[] channels = Children("/..SYSTEM");
		Assert.Equal(Enumerable.Range(0, 8).Select(i => ".SOUND_CHANNEL_" + i), channels.Select(c => c.name));
		Assert.Same(bang, channels[1].audio.clip);
		Assert.True(channels[1].audio.isPlaying);
		// Every channel gets a 0.25 s clip. After 0.2 s all are still busy and the crash waits;
		// after 0.4 s they have ended and the crash plays on one of them.
		foreach (GameObject channel in channels)
		{
			channel.audio.clip = new AudioClip { length = 0.25f };
			channel.audio.Play();
		}
		Levels.Add<SoundPlayer>(Levels.Make(null, "Crash")).clip = crash;
		Steps(2);
		Assert.DoesNotContain(channels, c => c.audio.clip == crash);
		Steps(2);
		Assert.Contains(channels, c => c.audio.clip == crash && c.audio.isPlaying);
	}

	[Fact]
	public void SpawningPointDrawsARedWireSphere()
	{
		GameObject point = Levels.Make(null, "Point", typeof(SpawningPointGizmo));
		point.transform.position = new Vector3(1, 2, 3);
		point.SendMessage("OnDrawGizmos");
		// Exactly one wire sphere is expected: red, at the point's position, with radius 1.
		Assert.Equal(Tuple.Create(Color.red, point.transform.position, 1f), Gizmos.wireSpheres.Single());
	}

	[Fact]
	public void CarStartsWhenThePlayerDrivesInAndWrapsAroundOrStopsAtItsLimit()
	{
		XDriver car = Levels.Add<XDriver>(Levels.Make(null, "Car"));
		StartCar trigger = Levels.Add<StartCar>(Levels.Make(null, "Trigger"));
		trigger.armoredCar = car.gameObject;
		// 72 km/h is 20 m/s (72 / 3.6), the speed read back once HANCOCK enters.
		trigger.speedKpsX = 72;
		Engine.Step(0.1f);
		trigger.gameObject.SendMessage("OnTriggerEnter", Levels.Add<BoxCollider>(Levels.Make(null, "HANCOCK")));
		Assert.Equal(20, car.speedKpsX, 3);
		// At 20 m/s, a 0.5 s step moves the car 10 units, from 145 to 155. With wrapAround it is
		// expected at -150 instead, and without it the car stays at 155 and stops.
		car.transform.position = new Vector3(145, 0, 0);
		Engine.Step(0.5f);
		Assert.Equal(-150, car.transform.position.x);
		car.wrapAround = false;
		car.transform.position = new Vector3(145, 0, 0);
		Engine.Step(0.5f);
		Assert.Equal(155, car.transform.position.x, 3);
		Assert.Equal(0, car.speedKpsX);
	}

	[Fact]
	public void WaypointsScoreShowTheCountAndTheHurryMessageAndEndTheLevelAfterTheLast()
	{
		LoadGame();
		Engine.Step(0.1f);
		Collider player = GameObject.Find("HANCOCK").collider;
		// Each of the 14 waypoints adds 10000, so the last one makes 140000. The counter reads [n
		// / 14].
		GameObject.Find("Waypoint1").SendMessage("OnTriggerEnter", player);
		Assert.Equal(10000, XCharacterController.score_points);
		Assert.Equal("[1 / 14]", Get<GUIText>("UiWaypoint/FxWaypointCount").text);
		// After 12.5 s the first waypoint is gone and the hurry message is shown.
		Steps(125);
		Assert.Null(GameObject.Find("Waypoint1"));
		Assert.True(GameObject.Find("UiHurry"));
		for (int i = 2; i <= 14; i++)
			GameObject.Find("Waypoint" + i).SendMessage("OnTriggerEnter", player);
		Assert.Equal(140000, XCharacterController.score_points);
		Assert.Equal("[14 / 14]", Get<GUIText>("UiWaypoint/FxWaypointCount").text);
		Assert.True(GameObject.Find("UiCheckpointsCleared"));
		// Two steps after the last waypoint, level 1 is loaded.
		Steps(2);
		Assert.Equal(1, Application.loadedLevel);
		// A later game level counts its own waypoints and ends after its last.
		Application.LoadLevel(0);
		Steps(3);
		for (int i = 1; i <= 14; i++)
			GameObject.Find("Waypoint" + i).SendMessage("OnTriggerEnter", GameObject.Find("HANCOCK").collider);
		Assert.Equal("[14 / 14]", Get<GUIText>("UiWaypoint/FxWaypointCount").text);
		Assert.True(GameObject.Find("GameOver"));
	}

	[Fact]
	public void CameraSwitcherEnablesOneCameraAtATime()
	{
		XCameraSwitcher switcher = Levels.Add<XCameraSwitcher>(Levels.Make(null, "Cameras"));
		switcher.cameras = new[] { 1, 2, 3 }.Select(i => Levels.Add<Camera>(Levels.Make(null, "Camera" + i))).ToArray();
		for (int i = 0; i < 3; i++)
		{
			// Each 10 s span ends with exactly one enabled camera, and currentCamera must point to
			// it.
			Steps(100);
			Assert.Single(switcher.cameras, c => c.enabled);
			Assert.True(switcher.currentCamera.enabled);
		}
	}

	[Fact]
	public void DoubleFacesAddsEachTriangleReversed()
	{
		Mesh mesh = new Mesh { triangles = new[] { 0, 1, 2, 2, 3, 0 } };
		Levels.Add<MeshFilter>(Levels.Make(null, "Flag", typeof(XDoubleFaces))).mesh = mesh;
		Engine.Step(0.1f);
		// Each triangle comes back with its first two indices swapped, which reverses its winding:
		// 0,1,2 becomes 1,0,2 and 2,3,0 becomes 3,2,0.
		Assert.Equal(new[] { 0, 1, 2, 2, 3, 0, 1, 0, 2, 3, 2, 0 }, mesh.triangles);
	}

	[Fact]
	public void FootfallPlaysItsClipWhereTheTriggerIsEnteredThenGoes()
	{
		Levels.Text(null, "DebugMessages", typeof(DebugMessages));
		XFootFall step = Levels.Add<XFootFall>(Levels.Make(null, "Step"));
		step.clip = new AudioClip { length = 0.5f };
		step.transform.position = new Vector3(1, 0, 0);
		Engine.Step(0.1f);
		// A HANCOCK collider entering plays the clip from a new ZAudioSourceContainer at the
		// step's position and writes a debug line. After 0.6 s, longer than the 0.5 s clip, the
		// container is gone.
		step.gameObject.SendMessage("OnTriggerEnter", Levels.Add<BoxCollider>(Levels.Make(null, "HANCOCK")));
		AudioSource sound = Get<AudioSource>("ZAudioSourceContainer");
		Assert.True(sound.isPlaying);
		Assert.Same(step.clip, sound.clip);
		Assert.Equal(step.transform.position, sound.transform.position);
		Assert.StartsWith("sfx_footfall on HANCOCK", Get<GUIText>("DebugMessages").text);
		Steps(6);
		Assert.Null(GameObject.Find("ZAudioSourceContainer"));
	}

	[Fact]
	public void PerformanceMonitorAdaptsTheQualityWithinItsLimitsAndTogglesReflections()
	{
		Levels.Text(null, "DebugMessages", typeof(DebugMessages));
		XPerformanceMonitor monitor = Levels.Add<XPerformanceMonitor>(Levels.Make(null, "Monitor"));
		monitor.reflections = Levels.Make(null, "Reflections");
		monitor.minimumQuality = QualityLevel.Fast;
		monitor.maximumQuality = QualityLevel.Beautiful;
		// 300 steps of 0.01 s make 100 fps, which raises the quality to the maximum and turns
		// reflections on. Then 60 steps of 0.5 s, or 2 fps, drop it to the minimum and turn
		// reflections off.
		Steps(300, 0.01f);
		Assert.Equal(QualityLevel.Beautiful, QualitySettings.currentLevel);
		Assert.True(monitor.reflections.active);
		Assert.EndsWith("\n100.00 fps", Get<GUIText>("DebugMessages").text);
		Steps(60, 0.5f);
		Assert.Equal(QualityLevel.Fast, QualitySettings.currentLevel);
		Assert.False(monitor.reflections.active);
	}
}
