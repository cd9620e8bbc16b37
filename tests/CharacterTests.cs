/*
 * Drives the loaded game level, or characters built on their own by Levels, through Engine.Step
 * and delivered messages, then checks scores, counts, animation weights and object trees. Input is
 * faked by setting Input.axes and Input.buttons, and hits are faked by SendMessage with Collision
 * objects from Hit. GameTest's constructor resets the engine and the static scores before each
 * test. That reset is why counts such as enemy_count and score_points start from the values these
 * assertions expect.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The game level's characters: spawning, steering, bots, citizens, combat and missiles.
public class CharacterTests : GameTest
{
	/// <summary>
	/// Both properties look the object up again on each access, so a test sees whatever object
	/// holds that path at that moment.
	/// </summary>
	private static GameObject Player { get { return GameObject.Find("HANCOCK"); } }
	private static GameObject Criminal1 { get { return GameObject.Find("/..TEMPORARY/CRIMINAL1.0"); } }

	[Fact]
	public void MainControllerSetsUpThePlayerAndSpawnsTheCriminalsAtTheSpawningPoint()
	{
		LoadGame();
		Assert.True(Get<XCharacterController>("HANCOCK").user);
		// Each of the five criminals, CRIMINAL1.0 to CRIMINAL5.0, is expected to stand exactly at
		// the first waypoint's spawning point.
		Vector3 spawn = GameObject.Find("/FF/world/__WAYPOINTS/Waypoint0/__SPAWNING_POINT").transform.position;
		for (int i = 1; i <= 5; i++)
		{
			XCharacterController criminal = Get<XCharacterController>("/..TEMPORARY/CRIMINAL" + i + ".0");
			Assert.True(criminal.criminal);
			Assert.Equal("CRIMINAL" + i, criminal.templateName);
			Assert.Equal(spawn, criminal.transform.position);
		}
		Assert.Equal(5, XCharacterController.enemy_count);
		// An unknown template name gives null rather than a character.
		Assert.Null(XMainController.SpawnEnemy("NOBODY", "NOBODY.0"));
	}

	[Fact]
	public void TriggerMovesTheSpawningPoint()
	{
		GameObject point = Levels.Make(null, "Point");
		SetNewSpawningPoint trigger = Levels.Add<SetNewSpawningPoint>(Levels.Make(null, "Trigger"));
		trigger.spawningPoint = point;
		// Only the object's name, HANCOCK, marks this collider as the player here, since it
		// carries no player scripts.
		trigger.gameObject.SendMessage("OnTriggerEnter", Levels.Add<BoxCollider>(Levels.Make(null, "HANCOCK")));
		Assert.Same(point, XMainController.spawningPoint);
	}

	[Fact]
	public void PlayerRunsTurnsAndAttacksByTheInput()
	{
		LoadGame();
		Input.axes["Vertical"] = 1;
		Input.axes["Horizontal"] = 1;
		// This is five steps of 0.1 s with both axes held. A forward x above 0.5 means the player
		// has turned more than 30 degrees toward +x.
		Steps(5);
		Assert.Equal(1, Get<Animation>("HANCOCK/CHARACTER")["run1"].weight);
		Assert.True(Player.rigidbody.velocity.magnitude > 1);
		Assert.True((Player.transform.rotation * Vector3.forward).x > 0.5f);
		// Jump is the attack button: one more step with it held puts the controller in an attack.
		Input.buttons.Add("Jump");
		Engine.Step(0.1f);
		Assert.True(Get<XCharacterController>("HANCOCK").InAttack());
	}

	[Fact]
	public void RocketBotFiresMissilesThenFightsByFootOnceDisarmed()
	{
		LoadGame();
		GameObject[] missiles = { };
		// Steps up to 100 times, 10 s of game time, until two fired missiles exist under
		// ..TEMPORARY.
		for (int i = 0; i < 100 && missiles.Length < 2; i++)
		{
			Engine.Step(0.1f);
			missiles = Children("/..TEMPORARY").Where(o => o.name == "MISSLE(Clone)").ToArray();
		}
		GameObject missile = missiles[0];
		foreach (string script in new[] { "Rigidbody", "BoxCollider", "XMissleDamageCollider", "FxExplosion", "FxDustBang" })
			Assert.NotNull(missile.GetComponent(script));
		Assert.True(missile.transform.Find("MISSLE_TRAIL").gameObject.active);
		// Each fired missile flies at the player and carries its own flight sound; the launchers'
		// template missiles keep none.
		Assert.All(missiles, m => Assert.True(Vector3.Angle(m.rigidbody.velocity, Player.transform.position - Criminal1.transform.position) < 30));
		Assert.All(missiles, m => Assert.Single(m.transform.Cast<Transform>(), t => t.name == "Sound"));
		Assert.DoesNotContain(Children("/..TEMPORARY"), o => o.name.StartsWith("CRIMINAL") && o.transform.Find("POS_SCALE/LAUNCHER/Rocket_Buffer/MISSLE/Sound"));
		// Two more steps let the missiles' sounds start on one of the channels under ..SYSTEM.
		Steps(2);
		Assert.Contains(Children("/..SYSTEM"), channel => channel.audio.isPlaying);

		// One hit from the player is expected to make a LAUNCHER object appear directly under
		// ..TEMPORARY.
		Criminal1.SendMessage("BotReceiveDamage", Player);
		Assert.True(GameObject.Find("/..TEMPORARY/LAUNCHER"));
		Animation animation = Get<Animation>("/..TEMPORARY/CRIMINAL1.0/CHARACTER");
		// Before each step the criminal is put back 2.5 units from the player along z, however it
		// moved. This repeats for up to 100 steps, until either kick animation gains weight.
		for (int i = 0; i < 100 && !(animation["kick_punch"].weight > 0 || animation["kick_jump"].weight > 0); i++)
		{
			Criminal1.transform.position = Player.transform.position + new Vector3(0, 0, 2.5f);
			Engine.Step(0.1f);
		}
		Assert.True(animation["kick_punch"].weight > 0 || animation["kick_jump"].weight > 0);
	}

	[Fact]
	public void CitizenWalksRunsOrPanicsByItsDistanceToThePlayer()
	{
		Levels.Character("HANCOCK");
		GameObject citizen = Levels.Character("CITIZEN");
		Levels.Add<XCharacterController>(citizen).citizen = true;
		Animation animation = Get<Animation>("CITIZEN/CHARACTER");
		// Distances go from far to near. Each is set before a single step, and the matching
		// animation must then be fully weighted.
		foreach (var (distance, name) in new[] { (12f, "walking"), (7f, "run1"), (3f, "panic_run") })
		{
			citizen.transform.position = new Vector3(0, 0, distance);
			Engine.Step(0.1f);
			Assert.Equal(1, animation[name].weight);
		}
	}

	[Fact]
	public void PlayerHitsScoreByCollisionAndByItsHitTrigger()
	{
		LoadGame();
		// The attack started by Jump makes hits count: a collision with the criminal and then the
		// right palm's trigger each add 2000.
		Input.buttons.Add("Jump");
		Engine.Step(0.1f);
		Player.SendMessage("OnCollisionEnter", Hit(Criminal1));
		Assert.Equal(2000, XCharacterController.score_points);
		GameObject.Find("HANCOCK/CHARACTER/CHR_palm_r").SendMessage("OnTriggerStay", Criminal1.collider);
		Assert.Equal(4000, XCharacterController.score_points);
		// With Jump released and 2 s gone by, the attack is over and the same collision adds
		// nothing.
		Input.buttons.Clear();
		Steps(20);
		Player.SendMessage("OnCollisionEnter", Hit(Criminal1));
		Assert.Equal(4000, XCharacterController.score_points);
	}

	[Fact]
	public void DebugMessagesShowWhatABotHitReports()
	{
		LoadGame();
		Engine.Step(0.1f);
		Criminal1.SendMessage("BotReceiveDamage", Player);
		// The whole text is one line, ended by a newline, for the single bot hit so far.
		Assert.Equal("CRIMINAL1.0 -- ec 5 cc 0\n", Get<GUIText>("DebugMessages").text);
	}

	[Fact]
	public void CriminalDiesWhenItsHitPointsRunOutAndAnotherIsBornLater()
	{
		LoadGame();
		Engine.Step(0.1f);
		// Seven hits take the criminal down: the points reach 12000 and the enemy count drops from
		// five to four.
		for (int i = 0; i < 7; i++)
			Criminal1.SendMessage("BotReceiveDamage", Player);
		Assert.Equal(12000, XCharacterController.score_points);
		Assert.Equal(4, XCharacterController.enemy_count);
		Assert.Equal(1, Get<Animation>("/..TEMPORARY/CRIMINAL1.0/CHARACTER")["hit_down"].weight);
		// After 21 steps, or 2.1 s, a new CRIMINAL1 object with another suffix is expected under
		// ..TEMPORARY.
		Steps(21);
		Assert.Contains(Children("/..TEMPORARY"), o => o.name.StartsWith("CRIMINAL1.") && o.name != "CRIMINAL1.0");
	}

	[Fact]
	public void CitizenPassesOutAddingToTheTollThenStandsUp()
	{
		Levels.Character("HANCOCK");
		GameObject citizen = Levels.Character("CITIZEN");
		Levels.Add<XCharacterController>(citizen).citizen = true;
		Engine.Step(0.1f);
		// The same seven hits on a citizen add 12000 to the damage toll instead of to the points.
		for (int i = 0; i < 7; i++)
			citizen.SendMessage("BotReceiveDamage", Player);
		Assert.Equal(12000, XCharacterController.score_toll);
		AnimationState standUp = Get<Animation>("CITIZEN/CHARACTER")["standup1"];
		// Waits up to 110 steps, 11 s, for the stand-up animation. A hit after it adds 2000 more,
		// bringing the toll to 14000.
		for (int i = 0; i < 110 && standUp.weight == 0; i++)
			Engine.Step(0.1f);
		Assert.Equal(1, standUp.weight);
		citizen.SendMessage("BotReceiveDamage", Player);
		Assert.Equal(14000, XCharacterController.score_toll);
	}

	[Fact]
	public void MissileHurtsWhatItHitsAndIsDestroyedUnlessItHitOnlyThePlayer()
	{
		LoadGame();
		Engine.Step(0.1f);
		// The missile is built without any launcher, with only a BoxCollider and the damage
		// script. Its first step is expected to give the collider a fully bouncy material with
		// Maximum combining.
		GameObject missile = Levels.Make(null, "Missile", typeof(BoxCollider), typeof(XMissleDamageCollider));
		Engine.Step(0.1f);
		Assert.Equal(1, missile.collider.material.bouncyness);
		Assert.Equal(PhysicMaterialCombine.Maximum, missile.collider.material.bounceCombine);
		missile.SendMessage("OnCollisionEnter", Hit(Player));
		Assert.Equal(1, Get<Animation>("HANCOCK/CHARACTER")["attacked_chest"].weight);
		// Assert.True on the object uses the engine Object's conversion to bool, which is false
		// once the object is destroyed. A hit on the player alone leaves the missile in place,
		// while a hit on the criminal scores 2000 and destroys it by the next step.
		Engine.Step(0.1f);
		Assert.True(missile);
		missile.SendMessage("OnCollisionEnter", Hit(Criminal1));
		Assert.Equal(2000, XCharacterController.score_points);
		Engine.Step(0.1f);
		Assert.False(missile);
	}

	[Fact]
	public void ExplosiveHitPushesAPhysicsProp()
	{
		LoadGame();
		Engine.Step(0.1f);
		GameObject prop = Levels.Make(null, "Crate", typeof(BoxCollider), typeof(Rigidbody), typeof(XReceiveExplosiveDamage));
		prop.transform.position = new Vector3(10, 0, 0);
		// The left palm's trigger touching the crate is expected to push it along +x at more than
		// 1 unit per second.
		GameObject.Find("HANCOCK/CHARACTER/CHR_palm_l").SendMessage("OnTriggerStay", prop.collider);
		Assert.True(prop.rigidbody.velocity.x > 1);
	}

	[Fact]
	public void LevelEndsWhenTheTimeIsUpAndTheNextLoads()
	{
		LoadGame();
		// One 180 s step uses up all the time that GameTest puts in GameTime.gameTime. The
		// GameOver object then appears, and two steps later level 1 is loaded.
		Engine.Step(180);
		Assert.True(GameObject.Find("GameOver"));
		Steps(2);
		Assert.Equal(1, Application.loadedLevel);
		// A later game level ends by its own time too.
		Application.LoadLevel(0);
		Steps(2);
		Engine.Step(180);
		Assert.True(GameObject.Find("GameOver"));
	}
}
