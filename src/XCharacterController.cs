/*
 * Drives one fighting character in a Unity scene: the player, a rocket-armed bot, or a fleeing
 * bystander, chosen by the user, criminal and citizen flags. Start finds body bones, the launcher,
 * the aim ring and effect templates by scene path, sets up animation layers, and adds a collider
 * and rigidbody. Each FixedUpdate runs the role's controller to pick an animation, turns the blend
 * weights of moving clips into linear and angular speed, and applies them through the
 * FixedUpdate_Local delegate. Hits travel through collision callbacks and SendMessageUpwards into
 * BotReceiveDamage or UserReceiveDamage. The static score fields are shared by all instances, and
 * score and damage updates push them to the hosting page.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class XCharacterController : MonoBehaviour {

    /// <summary>
    /// Shared guard so GameOver creates a single level loader; Start clears it again when the user
    /// instance starts.
    /// </summary>
    private static bool LEVEL_ENDED = false;
	/// <summary>
	/// 60*3 gives 180 seconds since level load before FixedUpdate ends the level.
	/// </summary>
	private float LEVEL_MAX_TIME = 60*3;
	/// <summary>
	/// Shared across instances and lowered when a criminal dies for good.
	/// </summary>
	public static int enemy_count = 0;
	// score
	public static int score_level = 0;
	/// <summary>
	/// Grows by FIGHT_POINTS for each hit on a non-citizen, and by five times that for a waypoint.
	/// </summary>
	public static int score_points = 0;
	/// <summary>
	/// Grows by DAMAGE_POINTS for each hit on a citizen.
	/// </summary>
	public static int score_toll = 0;
	/// <summary>
	/// Overwritten with the whole seconds of remaining game time on every shell update.
	/// </summary>
	public static int score_missed = 0;
	/// <summary>
	/// Lowered when a citizen dies for good.
	/// </summary>
	public static int score_lives = 0;
    public static int FIGHT_POINTS = 2000;
    public static int DAMAGE_POINTS = 2000;
    /// <summary>
    /// Shared suffix counter that makes respawned enemy names unique, for example "CRIMINAL0.1" and
    /// then "CRIMINAL0.2".
    /// </summary>
    private static int zombieId = 1;

    /// <summary>
    /// Field initializers run before this body, so HP starts at 5, respawns at 0 and respawn time
    /// at 5 seconds.
    /// </summary>
    public XCharacterController()
    {
        characterHP = characterMaxHP;
        characterRespawns = characterMaxRespawns;
        characterRespawnTime = characterRespawnDelay;
        // Both delegates start on their fighting variants, and nothing in this class switches them
        // to the flying ones.
        FixedUpdate_Local = FixedUpdate_Fighting;
        User = User_Fighting;
    }

    /// <summary>
    /// Clamps the remaining time into score_missed, then sends all five score values to the page.
    /// </summary>
    public static void UpdateGameShell()
    {
        
		// The cast truncates, so 12.7 seconds left becomes 12, and an overrun below zero is
		// clamped to 0.
		score_missed = (int)GameTime.GetTimeRemaining();
        if (score_missed < 0) score_missed = 0;

        // Application.ExternalCall invokes the page's JavaScript function "sendTo" with a target
        // name, a method name and the five values.
        Application.ExternalCall("sendTo", "ScoreBar", "updateScore", score_points, score_toll, score_missed, score_lives, score_level);
    }

    public static void NullGameShell()
    {
        score_missed = (int)GameTime.GetTimeRemaining();        
        if (score_missed < 0) score_missed = 0;
        
        // Same message as UpdateGameShell, but null is sent in the time slot, although
        // score_missed is still refreshed locally.
        Application.ExternalCall("sendTo", "ScoreBar", "updateScore", score_points, score_toll, null, score_lives, score_level);
    }

    public static void UpdateWaypointScore()
    {
        // A waypoint is worth five fights: 5 * 2000 = 10000 points.
        score_points += FIGHT_POINTS*5;
        UpdateGameShell();
    }

	public static void UpdateScore() {

		// For example, three hits on criminals add 3 * 2000 = 6000 points.
		score_points += FIGHT_POINTS;
        UpdateGameShell();
	}

	public static void UpdateDamage() {

		score_toll += DAMAGE_POINTS;
        UpdateGameShell();
	}

    /// <summary>
    /// Turns the held launcher and its missile into loose physics objects and clears both
    /// references. Because BotReceiveDamage calls this first, the first hit disarms a bot, and
    /// RocketBotController then falls through to its fist branch.
    /// </summary>
    public void BotDropWeapon()
    {
        if (weapon)
        {
            if (!weapon.collider)
            {
                // AddComponent by name, then the new collider is read back through the collider
                // property to configure it.
                weapon.AddComponent("CapsuleCollider");
                CapsuleCollider weaponCollider = (CapsuleCollider)weapon.collider;
                // Direction 0 lays the 1.5 long, 0.1 radius capsule along the local X axis, with
                // its center shifted 0.2 toward negative X.
                weaponCollider.direction = 0;
                weaponCollider.radius = 0.1f;
                weaponCollider.height = 1.5f;
                weaponCollider.center = new Vector3(0.2f * -1, 0.1f, 0);
            }

            if (!weapon.rigidbody)
                weapon.AddComponent("Rigidbody");

            // Reparenting under the temp root stops the weapon from following the character's
            // transform.
            weapon.transform.parent = XU.GetTempRoot();
            weapon = null;

            if (!missile.collider) { 
                missile.AddComponent("BoxCollider");
	        }

            if (!missile.rigidbody)
                missile.AddComponent("Rigidbody");

            missile.transform.parent = XU.GetTempRoot();
            missile = null;
        }        
    }

    // level over    
    public static void GameOver() { 

        if (LEVEL_ENDED) return;
        LEVEL_ENDED = true;

        // Creates a holder object carrying AutoloadLevel, configured with a relative level step of
        // 1 and a delay of 3; that component does the loading.
        GameObject levelGameobject = new GameObject("GameOver");
        AutoloadLevel autoload = (AutoloadLevel)levelGameobject.gameObject.AddComponent("AutoloadLevel");
        autoload.levelToLoadRelative = 1;
        autoload.loadDelay = 3;
    }

    /// <summary>
    /// Runs by Invoke after a permanent death. Only criminals spawn a replacement from
    /// templateName; this instance itself stays dead.
    /// </summary>
    public void Respawn()
    {
        if (!criminal) return;

        if (characterDead) {
       	    XMainController.SpawnEnemy(templateName, templateName + "." + zombieId);     
            zombieId++;   
       }
    }

    /// <summary>
    /// Coroutine for one hit. It drops the weapon, scores the hit and lowers HP. When HP goes below
    /// zero it knocks the character out and spends a respawn, then either stands it up after a
    /// random wait or marks it dead for good.
    /// </summary>
    public IEnumerator BotReceiveDamage(GameObject source) {

        // Runs even while passed out or dead, before the state check below.
        BotDropWeapon();

        if (!characterPassedOut && !characterDead)
        {
            // A hit on a citizen counts as toll, and a hit on any other character counts as
            // points.
            if (citizen) UpdateDamage();
            else UpdateScore();

            if (user) activeEnemy = gameObject;

            characterHP--;

            // HP starts at 5 and the test is below zero, so the sixth hit (5, 4, 3, 2, 1, 0, -1)
            // knocks the character out.
            if (characterHP < 0)
            {
                // death                   
                if (animationRoot.animation["hit_down"]) animationRoot.animation.CrossFade("hit_down", 0.3f, PlayMode.StopAll);
                else if (animationRoot.animation["falldown_dead"]) animationRoot.animation.CrossFade("falldown_dead", 0.3f, PlayMode.StopAll);

                // Restarts the bot attack timer, which also drives the aim ring alpha.
                bot_last_attack = 0;
                // Criminals start with 0 respawns, so their first knockout drops the count to -1
                // and kills them. Citizens get 1000 in Start, so they die on the 1001st knockout.
                characterRespawns--;
                characterHP = characterMaxHP;
                characterPassedOut = true;


                // The body-fall sound plays only if its template exists under "/.FxObjects".
                GameObject fxObjectBodyFallAudio = GameObject.Find("/.FxObjects/SfxBodyFall");
                if (fxObjectBodyFallAudio) XU.FxCloneActivate(fxObjectBodyFallAudio, transform.position, transform.rotation);


                if (characterRespawns >= 0) {
                    // Waits between one and two respawn delays, for example 5 to 10 seconds.
                    // characterPassedOut stays true meanwhile, so the controllers and this method
                    // ignore the character.
                    yield return new WaitForSeconds(characterRespawnDelay + Random.value * characterRespawnDelay);

                    // stand up again
                    botAttackDelay = characterRespawnDelay * 1.5f;
                    // Ends the knockout; the attack delay set just above (7.5 seconds with the
                    // default 5) gives the player time before the bot acts again.
                    if (animationRoot.animation["standup1"]) animationRoot.animation.CrossFade("standup1");
                    characterPassedOut = false;
                }
                else {

                    // character instance is death
                    if (!characterDead)
                    {
                        // Both flags are set so that every early return on characterPassedOut
                        // keeps a dead character inert.
                        characterDead = true;
                        characterPassedOut = true;

                        if (criminal) enemy_count--;
                        if (citizen) score_lives--;

                        // eventually respawn again
                        Invoke("Respawn", characterRebornDelay);
                    }
                }
            }

            // Debug output appears only if Start found a DebugMessages component.
            DebugMessages debugMessages = dbgout as DebugMessages;
            if (debugMessages) debugMessages.DisplayMessage(gameObject.name + " -- ec " + enemy_count + " cc " + score_lives);

            yield return null;
        }
    }

    /// <summary>
    /// The player only plays a hit reaction; no HP or score changes here. Hits are ignored while
    /// passed out or during the player's own attack.
    /// </summary>
    public void UserReceiveDamage(GameObject source){

        if (characterPassedOut) return;
        if (InAttack()) return;

        animationRoot.animation.CrossFade("attacked_chest");
    }

    /// <summary>
    /// Expects an IList with the target at index 0 and at least four slots. If a double_attack or
    /// charge clip is blending above the threshold, the target gets BotReceiveDamage; otherwise
    /// slot 3 receives this character's position.
    /// </summary>
    public void DeliverDamage(object args)
    {        
        IList argList = (IList)args;
        object target = argList[0];
        
        if (animationRoot.animation["double_attack"].weight > attackThreshold) SendMessageUpwardsTo(target, "BotReceiveDamage", gameObject);
        else if (animationRoot.animation["charge"].weight > attackThreshold) SendMessageUpwardsTo(target, "BotReceiveDamage", gameObject);
        else argList[3] = transform.position;        
    }

    // missle/bullet damage
    public void ReceiveExplosiveDamage(object args){
    }

    /// <summary>
    /// True when any of seven attack clips has a weight above attackThreshold (0.05 by default);
    /// clips missing from the Animation component are skipped. It gates new attacks, damage to the
    /// player, forced facing and combat hits.
    /// </summary>
    public bool InAttack() {
        
        if (animationRoot.animation["double_attack"] && animationRoot.animation["double_attack"].weight > attackThreshold) return true;
        else if (animationRoot.animation["double_punch"] && animationRoot.animation["double_punch"].weight > attackThreshold) return true;
        else if (animationRoot.animation["charge"] && animationRoot.animation["charge"].weight > attackThreshold) return true;
        else if (animationRoot.animation["kick"] && animationRoot.animation["kick"].weight > attackThreshold) return true;
        else if (animationRoot.animation["kick_leg_l"] && animationRoot.animation["kick_leg_l"].weight > attackThreshold) return true;
        else if (animationRoot.animation["kick_leg_r"] && animationRoot.animation["kick_leg_r"].weight > attackThreshold) return true;
        else if (animationRoot.animation["kick_punch"] && animationRoot.animation["kick_punch"].weight > attackThreshold) return true;

        return false;    
    }

    /// <summary>
    /// Replaces slot 0 with this character as the sender and forwards the same list to the target's
    /// ReceiveExplosiveDamage.
    /// </summary>
    public void DeliverExplosiveDamage(object args){

        IList argList = (IList)args;
        object target = argList[0];
        argList[0] = gameObject;

        if (InAttack()) SendMessageUpwardsTo(target, "ReceiveExplosiveDamage", args);
        else SendMessageUpwardsTo(target, "ReceiveExplosiveDamage", args);
    }

    /// <summary>
    /// The target may be a GameObject or a Component; any other type fails the cast. Missing
    /// receivers are tolerated.
    /// </summary>
    private static void SendMessageUpwardsTo(object target, string methodName, object value)
    {
        GameObject targetObject = target as GameObject;
        if (targetObject != null) targetObject.SendMessageUpwards(methodName, value, SendMessageOptions.DontRequireReceiver);
        else ((Component)target).SendMessageUpwards(methodName, value, SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// For non-player characters within the given distance of their enemy, and only when forced or
    /// attacking, this sets a full-speed turn and returns true; in every other case it changes
    /// nothing and returns false.
    /// </summary>
    public bool ActivateEnemyFacing(object forceFacing, object distance) {
        if (!activeEnemy || user) {
        } else if (Vector3.Distance(activeEnemy.transform.position, transform.position) < System.Convert.ToSingle(distance)) {

            // The angle is measured between the enemy-to-self vector and the character's left.
            // Over 90 degrees puts the enemy on the left, so the sign flips to a leftward turn
            // toward it; a citizen's second flip turns it away instead.
            float angle = Vector3.Angle(transform.position - activeEnemy.transform.position, -transform.right);

            // System.Convert is needed because both arguments arrive as object.
            if (System.Convert.ToBoolean(forceFacing) || InAttack()) {       
                effectiveAngularSpeed = rotationSpeed * aniAccel;
                if (angle > 90) effectiveAngularSpeed *= -1;
                if (citizen) effectiveAngularSpeed *= -1; 
                return true;
            }   
        }   
        
        return false;
    }

    /// <summary>
    /// The order matters. Speeds are cleared, the role controller picks animations and may set a
    /// turn, UpdateEffectiveSpeeds adds speed from clip weights, and FixedUpdate_Local moves the
    /// body. Once LEVEL_ENDED is set, the else branch keeps running.
    /// </summary>
    public void FixedUpdate() {
	    if (Time.timeSinceLevelLoad > LEVEL_MAX_TIME && !LEVEL_ENDED ) {
            GameOver();
        }
	    else {
            // UpdateEffectiveSpeeds accumulates with +=, so without this reset speed would build
            // up from step to step.
            effectiveLinearSpeed = 0;
            effectiveAngularSpeed = 0;

            if (user) User();
            else if (citizen) CitizenController();            
            else BotController();            

            UpdateEffectiveSpeeds();
            FixedUpdate_Local();
        }
    }

    public void FixedUpdate_Flying() {
    }

    /// <summary>
    /// Used for every role. It turns by degrees per second times the step time and pins the height.
    /// It pushes only while the current velocity is below the target speed, with force = direction
    /// * mass * userAccel, giving an acceleration of userAccel regardless of mass.
    /// </summary>
    public void FixedUpdate_Fighting() {
        transform.Rotate(Vector3.up * effectiveAngularSpeed * Time.deltaTime);

        Vector3 v = transform.position;
        // Keeps the body at a fixed y (1.1 by default), since the rigidbody made in Start has no
        // gravity.
        v.y = height;

        transform.position = v;
        if (rigidbody.velocity.magnitude < (transform.TransformDirection(forward) * effectiveLinearSpeed).magnitude) rigidbody.AddForce( transform.TransformDirection(forward) * rigidbody.mass * userAccel);
    }

	// Callback for upfront state.
	public void User_Flying() {

        // Later checks win, so sideways input overrides the forward "flying" choice.
        string anim = "idle_normal";

		if (Input.GetAxis("Vertical") > 0.2f) anim = "flying";
		if (Input.GetAxis("Horizontal") > 0.2f) anim = "fly_right";
		if (Input.GetAxis("Horizontal") < -0.2f) anim = "fly_left";

	    animationRoot.animation.CrossFade(anim);
	}

    /// <summary>
    /// Linear speed is the weighted sum of the moving clips. For example, walking at weight 0.4 and
    /// run1 at 0.6 give 0.4 * 2.19 + 0.6 * 8 = 5.676, times aniAccel.
    /// </summary>
    public void UpdateEffectiveSpeeds() {

        string[] animsLinearWalking = { "rocket_walking", "walking", "charge", "attack_bat", "kick_leg_l", "kick_leg_r", "kick" };
        string[] animsLinearLeaping = { "run1", "run2", "run_drunk", "panic_run", "kick_jump", "heavy_attack", "double_attack", "double_punch", "kick_punch" };

        for (int i = 0; i < animsLinearWalking.Length; i++) {
            if (animationRoot.animation[animsLinearWalking[i]]) effectiveLinearSpeed += animationRoot.animation[animsLinearWalking[i]].weight * linearSpeed;
        }

        for (int i = 0; i < animsLinearLeaping.Length; i++) {
            if (animationRoot.animation[animsLinearLeaping[i]]) effectiveLinearSpeed += animationRoot.animation[animsLinearLeaping[i]].weight * leapSpeed;
        }

        effectiveLinearSpeed *= aniAccel;

        // For the player, steering comes straight from input, replacing any turn set earlier: axis
        // 0.5 * 100 * 1 gives 50 degrees per second.
        if (user) effectiveAngularSpeed = Input.GetAxis("Horizontal") * rotationSpeed * aniAccel;
    }

    // Callback for downfront state.
    public void User_Fighting() {

        // Idle switches to the battle pose when an enemy is within twice enemyFacingDistance (6
        // units by default).
        string idleMode = "idle_normal";

        ActivateEnemyFacing(false, enemyFacingDistance / 2);

        // With no enemy, the distance stays 0, so Jump resolves to "charge".
        float enemyDistance = 0;

        if (activeEnemy){
        
          if (Vector3.Distance(activeEnemy.transform.position, transform.position) < enemyFacingDistance * 2) idleMode = "idle_battle";
          enemyDistance = Vector3.Distance(activeEnemy.transform.position, transform.position);
        }

	    string anim = "idle_normal";

        if (Mathf.Abs(Input.GetAxis("Horizontal")) > 0.2f) anim = "walking";

        // The vertical test decides the result: without forward input the idle pose replaces the
        // horizontal walking choice, so turning alone stays idle.
        if (Input.GetAxis("Vertical") > 0.2f) {
            anim = "walking";
            if (Input.GetKey("left shift")) anim = "run1";
        } else anim = idleMode;

        // Any walking choice becomes run1, so forward input always runs.
        if (anim == "walking") anim = "run1";

        // Past 4 units Jump does double_attack. Between 2 and 4 the two coin flips give
        // double_attack 50%, heavy_attack 25% and double_punch 25%. Under 2 units it charges.
        if (Input.GetButton("Jump") && !InAttack()) {
            anim = "double_attack";
            if (enemyDistance < 4){
              anim = "double_punch";
              if (Random.value > 0.5f) anim = "heavy_attack";
              if (Random.value > 0.5f) anim = "double_attack";
            }
            
            if (enemyDistance < 2)  anim = "charge";
        }

        // Attack clips play once (set in Start), and skipping the cross-fade while one is active
        // lets it finish.
        if (!InAttack()) animationRoot.animation.CrossFade(anim);
    }

    public void BotController() {

        if (characterPassedOut) return;        
            
        RocketBotController();    
    }

    public void FistBotController() {
    }


	/// <summary>
	/// Distance bands: 10 to 15 walks, 5 to 10 runs and under 5 panics. Exactly 5, exactly 10, and
	/// 15 or more stay idle. Facing is forced within 45 units (3 * 15).
	/// </summary>
	public void CitizenController() {

        if (characterPassedOut) return;

        string anim = "idle_normal";

        float enemyDistance = Vector3.Distance(activeEnemy.transform.position, transform.position);

        ActivateEnemyFacing(true, enemyFacingDistance * 15);

        if (enemyDistance > 10 && enemyDistance < 15) anim = "walking";
        else if (enemyDistance > 5 && enemyDistance < 10) anim = "run1";
        else if (enemyDistance < 5) anim = "panic_run";

        animationRoot.animation.CrossFade(anim);        
    }

	/// <summary>
	/// The ring's alpha follows attack readiness, bot_last_attack / botAttackDelay, halved. In
	/// Start both are 0 and 5, so alpha 0 multiplies the existing ring colours to transparent.
	/// </summary>
	public void AdjustAimring() {

        // player has no aimring
        if (aimring) { 
        
            aimring.transform.position = transform.position;
            
            float r = 1.0f;
            float g = 1.0f;
            float b = 1.0f;

            float a = 0;

            // transparency faktorisation of aimring insinde and outside
            if (bot_last_attack <= botAttackDelay) a = bot_last_attack / botAttackDelay;

            Color color = new Color(r, g, b, a * 0.5f);

            aimring_in.renderer.material.color *= color;
            aimring_out.renderer.material.color *= color;
        }
    }

	/// <summary>
	/// With the launcher, the bot fires one rocket whenever its timer reaches the random 3 to 5
	/// second delay inside 60 units. Without the launcher, it closes in and kicks. The chosen clip
	/// is cross-faded at the end.
	/// </summary>
	public void RocketBotController() {

        
        string anim = "rocket_idle";

        if (characterPassedOut) return;
       
        float enemyDistance = Vector3.Distance(activeEnemy.transform.position, transform.position);

        ActivateEnemyFacing(true, 300);

        if (weapon) {
            // Places the launcher at the right palm, with the palm's world position converted into
            // the animation root's local space.
            weapon.transform.localPosition = animationRoot.transform.InverseTransformPoint(hand2.transform.position);        


            if (enemyDistance > 2 && enemyDistance < 300) {

                anim = "run1";

                // Between 15 and 50 units the bot walks with the launcher; otherwise it holds it
                // idle.
                if (enemyDistance > 15 && enemyDistance < 50) anim = "rocket_walking";
                else anim = "rocket_idle";
                

                if (enemyDistance > 2 && enemyDistance < 60) {

                    // trigger a rocket fire event and reset waiting/delay timer
                    if (bot_last_attack >= botAttackDelay) {

                        // reset bot attack and adjust attack delay
                        bot_last_attack = 0;
                        // The next shot waits 3 to 5 seconds.
                        botAttackDelay = Random.value * 2 + 3;
                        anim = "rocket_shooting";

                        // generate a missile object ...
                        GameObject missileObjectInstance = XU.CloneActivate(missile, missile.transform.position, missile.transform.rotation);

                        // The clone becomes a physical projectile whose damage and blast effects
                        // come from the components added by name.
                        missileObjectInstance.AddComponent("Rigidbody");
                        missileObjectInstance.AddComponent("BoxCollider");                        
                        missileObjectInstance.AddComponent("XMissleDamageCollider");
                        missileObjectInstance.AddComponent("FxExplosion");
                        missileObjectInstance.AddComponent("FxDustBang");

                        missileObjectInstance.rigidbody.interpolation = RigidbodyInterpolation.Interpolate;
                        // Scatters the aim by up to ±3 degrees per axis, because (value - 0.5) * 6
                        // lies in [-3, 3].
                        missileObjectInstance.transform.Rotate((Random.value - 0.5f) * badAimFactor, (Random.value - 0.5f) * badAimFactor,(Random.value - 0.5f) * badAimFactor);
                        // Thrust follows the missile's own local X axis, at 2800 by default.
                        missileObjectInstance.rigidbody.AddForce(missileObjectInstance.transform.TransformDirection(Vector3.right) * missileSpeed);
                        // Starts the missile one unit ahead of the bot.
                        missileObjectInstance.transform.position = missileObjectInstance.transform.position + transform.TransformDirection(Vector3.forward * 1);
                        missileObjectInstance.rigidbody.mass = missileMass;                        
                        missileObjectInstance.rigidbody.interpolation = RigidbodyInterpolation.Extrapolate;
                        ((BoxCollider)missileObjectInstance.collider).size = new Vector3(0.3f, 0.3f, 0.3f);

                        missileObjectInstance.transform.parent = XU.GetTempRoot();


											// Turns on the trail object inside the clone, if it
											// has one.
											Transform missile_trail_t = DeepSearch.Find(missileObjectInstance.transform, "MISSLE_TRAIL"); 
											if (missile_trail_t) missile_trail_t.gameObject.active = true;

                        GameObject soundEmitObject = null;
                                                              
                        // Sound clones are destroyed after 10 seconds. The whoosh is parented to
                        // the missile so it travels with it.
                        if(sfx_blast != null){
                            
                            soundEmitObject = XU.FxCloneActivate(sfx_blast, missile.transform.position, missile.transform.rotation);
                            if (soundEmitObject) Destroy(soundEmitObject, 10);
                        }

                        if(sfx_whoosh != null){

                            soundEmitObject = XU.FxCloneActivateReparent(sfx_whoosh, missileObjectInstance.transform, missile.transform.position, missile.transform.rotation);
                            if (soundEmitObject) Destroy(soundEmitObject, 10);
                        }
                    }
                
                } else {
                    // Beyond 60 units the timer is reset, so a full delay must pass in range
                    // before the first shot.
                    bot_last_attack = 0;
                    botAttackDelay = Random.value * 2 + 3;
                }

                // The timer advances by the step time whenever the enemy is within 2 to 300 units.
                bot_last_attack += Time.deltaTime;                
            }            
        }

	    // fist fight odd even after weapon drop
        if (!weapon) {
            // Fist mode: walk beyond 10 units and run beyond 50, up to 300.
            anim = "idle_normal";
 
            if (enemyDistance < 300) {
                if (enemyDistance > 10) anim = "walking";
                if (enemyDistance > 50) anim = "run1";
                

                // Within 5 units a ready bot attacks, with kick_punch and kick_jump equally
                // likely, and the next attack waits 2 to 4 seconds.
                if (bot_last_attack >= botAttackDelay)
                {

                    if (enemyDistance < 5)
                    {

                        anim = "kick_punch";

                        if (Random.value > 0.5f) anim = "kick_jump";

                        // reset bot attack and adjust attack delay
                        bot_last_attack = 0;
                        botAttackDelay = Random.value * 2 + 2;
                    }

                    // Within 3 units the previous block has already run, so the choice and delay
                    // are rolled a second time.
                    if (enemyDistance < 3)
                    {

                        anim = "kick_punch";

                        if (Random.value > 0.5f) anim = "kick_jump";

                        // reset bot attack and adjust attack delay
                        bot_last_attack = 0;
                        botAttackDelay = Random.value * 2 + 2;
                    }
                }

                bot_last_attack += Time.deltaTime;
            }
        }

        // Runs for both modes; only a passed-out bot returned earlier.
        animationRoot.animation.CrossFade(anim);
    }

    /// <summary>
    /// Adds a trigger capsule, raised 0.1, only if the object has no collider yet; an existing
    /// collider is left unchanged.
    /// </summary>
    private void CreateSensor(object obj, float radius, float height) {
		
	    GameObject target = obj is Component ? ((Component)obj).gameObject : (GameObject)obj;
	    if (!target.collider) {
		    target.AddComponent(typeof(CapsuleCollider));
            CapsuleCollider sensor = (CapsuleCollider)target.collider;

            Vector3 center = sensor.center;
            center.y = center.y + 0.1f;
            sensor.center = center;

            sensor.radius = radius;
            sensor.height = height;
            sensor.isTrigger = true;
	    }
    }

    /// <summary>
    /// Adds a gravity-free kinematic body only if none exists. The player gets mass 4 and drag 6;
    /// others get 2 and 5.
    /// </summary>
    private void CreateRigidbody(object obj) {
		
	    GameObject target = obj is Component ? ((Component)obj).gameObject : (GameObject)obj;
	    if (!target.rigidbody) {
		    target.AddComponent(typeof(Rigidbody));
            target.rigidbody.useGravity = false;
            target.rigidbody.isKinematic = true;
            target.rigidbody.mass = user ? userMass : characterMass;
            target.rigidbody.drag = user ? userDrag : characterDrag;
	    }
    }

    // combat collision detection callback
    public void OnCollisionStay(Collision collision) {
	    // Together with OnCollisionEnter this checks both first contact and every physics step of
	    // continued contact, so a long attack can hit repeatedly.
	    OnPotentialCombatHit(collision);
    }

    // combat collision detection callback
    public void OnCollisionEnter(Collision collision) {
	    OnPotentialCombatHit(collision);
    }

    // combat collision detection callback
    public void OnPotentialCombatHit(Collision collision) {	

        // Only non-citizens that are mid-attack can deal hits.
        if (citizen || !InAttack()) return;
            
        // This branch is for non-player characters; each contact point is handled separately, so
        // several contacts can produce several hits.
        if (!user) {
            // player vs bot
            foreach (ContactPoint contact in collision.contacts) {

                // damage applied to user logic
                if (contact.otherCollider.name == "HANCOCK") {
                    SfxPunch.SpawnEffect(collision);
                    contact.otherCollider.SendMessageUpwards("UserReceiveDamage", gameObject, SendMessageOptions.DontRequireReceiver);					
                }

                // damage applied to physics layer
                else if (contact.otherCollider.rigidbody && contact.otherCollider.rigidbody.velocity.magnitude > characterCollisionDeathSpeed)
                {
                    SfxPunch.SpawnEffect(collision); 
                    // A fast-moving body (over 7 units per second) striking this bot damages the
                    // bot itself, with the other object as source.
                    StartCoroutine(BotReceiveDamage(contact.otherCollider.gameObject));
                }
            }
        } else {
            // bot vs player 
            foreach (ContactPoint contact in collision.contacts) {

                // Player branch: every contact that has a rigidbody is hit and shoved.
                if (contact.otherCollider.rigidbody) { 

                    SfxPunch.SpawnEffect(collision);

                    // damage applied to user logic else
                    contact.otherCollider.SendMessageUpwards("BotReceiveDamage", gameObject, SendMessageOptions.DontRequireReceiver);

                    // damage applied to physics layer
                    contact.otherCollider.rigidbody.AddForce(-contact.normal * 250);                                    
                    // Pushes against the contact normal by 250, then adds an explosion with power
                    // equal to the body's mass, radius 1 and an upward modifier of 2.
                    contact.otherCollider.rigidbody.AddExplosionForce(contact.otherCollider.rigidbody.mass, contact.point, 1, 2);
                }
            }	    
        }
    }

	// called after constructor and before first update cycle
    public void Start() {
	    // setup callbacks based on predifined properties for the intended use

		sfx_blast = GameObject.Find("/.FxObjects/SfxCannonBlast");
		// Both effect templates are looked up by path and may stay null, which skips their sounds
		// when firing.
		sfx_whoosh = GameObject.Find("/.FxObjects/SfxRocketFly");

        // Launcher, missile and aim ring are found by path under the character's own name, so each
        // name must be unique in the scene.
        if (criminal) {
            
            if (!weapon) {
                weapon = GameObject.Find(gameObject.name + "/POS_SCALE/LAUNCHER");
                missile = GameObject.Find(gameObject.name + "/POS_SCALE/LAUNCHER/Rocket_Buffer/MISSLE");
            }

		        if (!aimring) {
                    aimring = GameObject.Find(gameObject.name + "/AIMRING");
                    aimring_in = GameObject.Find(gameObject.name + "/AIMRING/INSIDE");
                    aimring_out = GameObject.Find(gameObject.name + "/AIMRING/OUTSIDE");
                }

            AdjustAimring();
        }

       // Citizens can be knocked out and get up again 1000 times before dying for good.
       if (citizen) characterRespawns = 1000;
        // the player is set up as each level starts, and a new level has not ended
        if (user) LEVEL_ENDED = false;

        // Movement pushes along the local forward axis.
        forward = Vector3.forward;
        // The first bot attack waits 3 to 5 seconds.
        botAttackDelay = Random.value * 2 + 3;

        // optionall connect debug output object
        GameObject debug_out = GameObject.Find("DebugMessages");
        if (debug_out) dbgout = debug_out.GetComponent("DebugMessages");

        // setup internal references required for basic implementation 
        Transform animationRootTransform = DeepSearch.Find(transform, "CHARACTER");
        // Every animation call goes through this child, so a character without a "CHARACTER" node
        // cannot work.
        animationRoot = animationRootTransform.gameObject;
        
        hand1 = DeepSearch.Find(transform, "CHR_palm_l");
        hand2 = DeepSearch.Find(transform, "CHR_palm_r");
        
        elbow1 = DeepSearch.Find(transform, "CHR_elbow_l");
        elbow2 = DeepSearch.Find(transform, "CHR_elbow_r");

        knee1 = DeepSearch.Find(transform, "CHR_knee_l");
        knee2 = DeepSearch.Find(transform, "CHR_knee_r");

        spine0 = DeepSearch.Find(transform, "CHR_spine_0");
        spine3 = DeepSearch.Find(transform, "CHR_spine_3");

        neck0 = DeepSearch.Find(transform, "CHR_neck_0");

        // setup animation system
        int layer = 0;
        // Each group in animations gets its own layer (0 to 4). Its clips play once, blend, and
        // run at aniAccel speed.
        for (int i = 0; i < animations.Length; i++) {
            for (int j = 0; j < animations[i].Length; j++) {
                if (animationRoot.animation[animations[i][j]]) {
                    animationRoot.animation[animations[i][j]].wrapMode = WrapMode.Once;
                    animationRoot.animation[animations[i][j]].blendMode = AnimationBlendMode.Blend;
                    animationRoot.animation[animations[i][j]].layer = layer;
                    animationRoot.animation[animations[i][j]].speed = aniAccel;
                }
            }

            layer++;
        }

        // Idle and movement clips loop and move back to layer 0, alongside the fall clips.
        for (int i = 0; i < animations[1].Length; i++) {
            if (animationRoot.animation[animations[1][i]]) {
                animationRoot.animation[animations[1][i]].wrapMode = WrapMode.Loop;
                animationRoot.animation[animations[1][i]].layer = 0;
            }
        }

        // These three attacks play at 1.4 times speed, overriding aniAccel.
        if (animationRoot.animation["charge"]) animationRoot.animation["charge"].speed = 1.4f;
        if (animationRoot.animation["double_attack"]) animationRoot.animation["double_attack"].speed = 1.4f;
        if (animationRoot.animation["kick_punch"]) animationRoot.animation["kick_punch"].speed = 1.4f;

        animationRoot.animation.Play("idle_normal");

            // The player targets CRIMINAL1, and every other character targets HANCOCK.
            if (user) activeEnemy = GameObject.Find("CRIMINAL1");    
            else activeEnemy = GameObject.Find("HANCOCK");    

	    // add collider to this gameobject level
	    CreateSensor(gameObject, 0.5f, 2);
	    // Collision callbacks need a solid collider, so the sensor's trigger flag is switched off.
	    gameObject.collider.isTrigger = false;

	    // add rigid body
	    CreateRigidbody(gameObject);

       // The body must be non-kinematic for the AddForce in FixedUpdate_Fighting to move it.
       // Frozen rotation leaves turning to the transform.
       gameObject.rigidbody.isKinematic = false;
	   gameObject.rigidbody.freezeRotation = true;
	   gameObject.rigidbody.freezeRotation = true;    
    }

    public void Main() {
    }	    

	/// <summary>
	/// The "CHARACTER" child that holds the Animation component; all clip lookups go through it.
	/// </summary>
	private GameObject animationRoot;

	private bool grounded = false;																						// if we are standing on something
	/// <summary>
	/// Seconds between bot attacks. Start and each attack re-randomise it, and the aim ring uses it
	/// as its alpha divisor.
	/// </summary>
	public float botAttackDelay = 5.0f;																				// Delay before jump attack
	/// <summary>
	/// A clip whose blend weight is above this counts as active in InAttack and DeliverDamage.
	/// </summary>
	public float attackThreshold = .05f;																			// Threshold for considering an animation over
	/// <summary>
	/// Base distance scaled by the controllers: half for the player's facing check, twice for the
	/// battle idle, 15 times for citizens.
	/// </summary>
	public float enemyFacingDistance = 3.00f;																		// Facing Distance
	/// <summary>
	/// CitizenController and RocketBotController read its position every step.
	/// </summary>
	public GameObject activeEnemy;																								// Active Enemy

	// [Player Properties]
	private float effectiveLinearSpeed = 0;																				// effective linear "forward" speed
	/// <summary>
	/// Degrees per second; positive turns right. Cleared each FixedUpdate.
	/// </summary>
	private float effectiveAngularSpeed = 0;																			// effective angular "left rigt turn" speed

    public float userMass = 4.0f;
    public float userDrag = 6.0f;
    /// <summary>
    /// Acceleration used by FixedUpdate_Fighting for every role.
    /// </summary>
    public float userAccel = 50f;
    public float characterMass = 2.0f;
    public float characterDrag = 5.0f;
	/// <summary>
	/// Base of the random stand-up wait and of the post-standup attack delay.
	/// </summary>
	public float characterRespawnDelay = 5.0f;
	private float characterAccel = 50f;

    private bool characterPassedOut = false;
    private bool characterDead = false;

	/// <summary>
	/// Knockout happens when HP drops below zero, then HP is refilled to this.
	/// </summary>
	private int characterMaxHP = 5;
	private int characterHP;
	private int characterMaxRespawns = 0;
	private int characterRespawns;

	private float characterRespawnTime;
	/// <summary>
	/// Seconds before Respawn runs after a permanent death.
	/// </summary>
	private float characterRebornDelay = 2f;
	/// <summary>
	/// Speed above which a struck body damages the bot.
	/// </summary>
	private float characterCollisionDeathSpeed = 7f;

    // player vs bot rocket missile properties
	private float badAimFactor = 6;                                                                                       
	/// <summary>
	/// Mass given to each fired missile.
	/// </summary>
	public float missileMass = 2.0f;
	/// <summary>
	/// Force applied once at launch.
	/// </summary>
	public float missileSpeed = 2800;
    
    // player height
	public Transform heightTarget;																							// Transform Point ideally stays above
	/// <summary>
	/// Y coordinate the body is held at each step.
	/// </summary>
	public float height = 1.1f;																							// Height of Player
	/// <summary>
	/// Speed gained per unit weight of the walking-type clips.
	/// </summary>
	public float linearSpeed = 2.19f;																					// Speed of Player
	/// <summary>
	/// Speed gained per unit weight of the running and leaping clips.
	/// </summary>
	public float leapSpeed = 8.0f;																						// Leap Speed of Player
	/// <summary>
	/// Degrees per second for turning and facing.
	/// </summary>
	public float rotationSpeed = 100.0f;																				// Rotation Speed of Player
	/// <summary>
	/// Scales clip playback and both speeds.
	/// </summary>
	public float aniAccel = 1.0f;																							// Animation Acceleration
	
	// player class
	public bool citizen = false;																								// if it is a citizen
	/// <summary>
	/// FixedUpdate checks user first, then citizen, and treats anything else as a bot.
	/// </summary>
	public bool criminal = false;																								// if it is a criminal
	public bool user = false;																								// if it is a user   

	// animation
	private Vector3 forward;
	/// <summary>
	/// The group index becomes the animation layer in Start, and group 1 is set to loop.
	/// </summary>
	public string[][] animations = new string[][] {
		new string[] { "hit_down", "falldown_dead" },
		new string[] { "idle_battle", "idle_normal", "idle_drunk", "walking", "run1", "run2", "run_drunk", "rocket_walking", "rocket_idle", "panic_run" },
		new string[] { "kick", "kick_punch", "kick_jump", "kick_leg_l", "kick_leg_r", "pickup", "charge", "double_attack", "heavy_attack", "double_punch", "throw", "rocket_shooting", "attack_bat", "defend" },
		new string[] { "duck", "duck2" },
		new string[] { "attacked_head_l", "attacked_head_r", "attacked_chest", "standup1", "hit_back" }
	};

	public float cameraRotation = 0.0f;

    /// <summary>
    /// Template passed to SpawnEnemy when a dead criminal is replaced.
    /// </summary>
    public string templateName = "CRIMINAL0";

	private int deadTime = 0;
		
    public delegate void FixedUpdateCallable();
	/// <summary>
	/// Movement step run at the end of each FixedUpdate.
	/// </summary>
	public FixedUpdateCallable FixedUpdate_Local;

    private GameObject mirrors;

	private bool lctrl_down = false;

	// personal reference
	private float bot_last_attack = 0;

	// personal reference
	private GameObject weapon;
	/// <summary>
	/// Missile template cloned for each shot; the clones, not this object, are fired.
	/// </summary>
	private GameObject missile;

	// bot aimring object
	private GameObject aimring;	
	/// <summary>
	/// Inner and outer ring parts whose colours AdjustAimring multiplies.
	/// </summary>
	private GameObject aimring_in;	
	private GameObject aimring_out;	


	//References 
	public object dbgout;
	/// <summary>
	/// Effect templates are kept as object and handed to the XU clone helpers.
	/// </summary>
	public object sfx_blast;
	public object sfx_whoosh;
	
	/// <summary>
	/// Right-hand (hand2) position anchors the launcher; these bone references are filled in Start.
	/// </summary>
	public Transform hand1;
	public Transform hand2;
	
	public Transform knee1;
	public Transform knee2;

	public Transform spine0;
	public Transform spine3;

	public Transform elbow1;
	public Transform elbow2;

	public Transform neck0;
	
	public delegate void UserCallable();
	/// <summary>
	/// Per-step player handler called from FixedUpdate.
	/// </summary>
	private UserCallable User;
}
