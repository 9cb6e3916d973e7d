/*
 * NavMesh-driven enemy with life, death and respawn, run by one Update that calls
 * UpdateCharacterBasics, the state machine, timers, sounds and debug in that order. Each frame it
 * picks a target: a near decoy or the player once timerBeforeTakePlayerAsTarget has run out, the
 * general target before that, or a random point when there is no live player. HandleLogicalStates
 * then sets the state from the distance to that target, and the state sets agent speed and
 * animation. Bullet hits call the base GetShooted; GetShootedExtended lowers life and calls Kill
 * at zero, and Resurrect restores it. Subclasses hook in through the virtual ...Extended methods.
 */
using UnityEngine;
using System.Collections.Generic;

using UnityEngine.AI;						// For the Nav Mesh Agent.

namespace RALNEVAN.OneClickWeaponCreator {
public class GenericEnemy : RALNEVAN.Generic.GenericEnemyBase {
	
	#region MAIN_DEFINES
	
	/// <summary>
	/// agentSpeedMultiplier is drawn from x..y (float Range, both ends included) in Start and on
	/// every Resurrect.
	/// </summary>
	public Vector2 agentSpeedMultiplierRange = Vector2.one;
	public string hudName = "GENERIC ENEMY";

	#endregion MAIN_DEFINES
	
	#region BASIC
	
	// MOVEMENT
	NavMeshAgent meshAgent;
	CharacterController characterController;
	RALNEVAN.Generic.GenericIndicator genericIndicator;
	/// <summary>
	/// Starts at 100 and is reset to 100 by Resurrect; hits subtract damage divided by resistance.
	/// </summary>
	private float life = 100.0f;	
	private float agentSpeedMultiplier = 1.0f;
	/// <summary>
	/// NewTarget overwrites this and forces its y to the enemy's own height, so HandleLogicalStates
	/// measures a flat distance.
	/// </summary>
	private Vector3 actualTarget = new Vector3(-14.0f, 3.0f, -5.0f);

	private bool hasGeneralTarget;
	private Vector3 generalTarget = new Vector3(0.0f, 0.0f, 0.0f);
	
	/// <summary>
	/// Seconds spent with life at or below zero, capped at 9999 and reset to 0 while alive;
	/// GetCanBeRespawned compares it with respawnTime.
	/// </summary>
	private float deadTime;
	/// <summary>
	/// Set by Kill and cleared by Resurrect; it guards both so each runs once per life, while
	/// GetDead looks only at life.
	/// </summary>
	private bool deadState;
	
	protected Animation actualLegacyAnimation;
	protected Animator actualMecanimAnimator;
	protected int animationSpeed = 1;
	private List<string> animationNameList = new List<string>();
	
	/// <summary>
	/// The enum values index animationNameList, so this order must match SetAnimationNames: running
	/// is 4, which selects "Run".
	/// </summary>
	protected enum CharacterState { 
							walking, 
						 	attack_1, 
						 	shooted_1, 
							shooted_2,
							running,
						  	stopped 
						};
	
	/// <summary>
	/// Starting in stopped means the first frame gives speed 0 and no destination;
	/// HandleLogicalStates inside that case picks the real state.
	/// </summary>
	CharacterState characterState= CharacterState.stopped;
	
	public bool changeColorToShowStates = false;	
	Color baseColor= Color.white;
	
	float timerChangingColor;
	/// <summary>
	/// Countdown set by SetGeneralTarget; while above zero the enemy heads for the general target
	/// instead of the player.
	/// </summary>
	float timerBeforeTakePlayerAsTarget;
	/// <summary>
	/// Counts down only while there is no live player; otherwise it is reset every frame to 2..8
	/// seconds.
	/// </summary>
	float timeBetweenRandomTargets;

	#endregion BASIC
	
	#region OTHER_GAMEPLAY_DEFINES
	
	public float resistance = 1.0f;
	
	#endregion OTHER_GAMEPLAY_DEFINES
	
	#region MANUAL	
	
	/// <summary>
	/// When true, state logic, target picking and the agent and controller enabling are all
	/// skipped.
	/// </summary>
	[HideInInspector]
	public bool manualEnemy = false;
	
	/// <summary>
	/// Forces the stopped state, so the agent gets speed 0 and no new destination.
	/// </summary>
	public bool staticEnemy = false;
	
	public bool showDebug = false;
	
	/// <summary>
	/// Saved in Start; Resurrect uses them only when the enemy sits at TOO_FAR_POSITION.
	/// </summary>
	protected Vector3 basePosition = Vector3.zero;
	protected Vector3 baseLocalPosition = Vector3.zero;
	
	protected bool enemyStatesAllowed = true;
	
	#endregion MANUAL
	
	#region ADVANCED_GENERIC
	
	/// <summary>
	/// Maps the distance d to actualTarget onto a state. Within the agent's stopping distance (set
	/// to 2 each frame) it attacks if the player lives, or stops otherwise. Up to 10 it walks, up
	/// to detectionDistance it runs, and beyond that it stops. Example: d = 7 gives walking; d = 50
	/// gives running with detectionDistance 5000, but stopped with 1.
	/// </summary>
	void HandleLogicalStates () {

		if( manualEnemy )
			return;
		
		// Check de values
		if( staticEnemy ) {
			characterState = CharacterState.stopped;
			return;
		}
		
		float d = Vector3.Distance( actualTarget, transform.position );

		if( d <= meshAgent.stoppingDistance ) {
			
			// Attack is chosen whenever a live player exists, even when the target reached is a
			// decoy or the general target.
			if( MainCharacter.Singleton == null || MainCharacter.Singleton.GetDeadState() ) {
				characterState = CharacterState.stopped;
			} else {

				characterState = CharacterState.attack_1;
			}

			return;
		}

		if( d <= 10 ) {
			
			characterState = CharacterState.walking;
			return;
		}

		if( d <= detectionDistance ) {
			
			characterState = CharacterState.running;
			return;
		}

		characterState = CharacterState.stopped;
	}

	/// <summary>
	/// Acts only once the countdown hits 0: it picks a point offset by -20..19 on x and z, then
	/// waits 4..19 seconds before the next pick.
	/// </summary>
	void GenerateNewRandomTarget () {
		if( timeBetweenRandomTargets <= 0 ) {
		
			timeBetweenRandomTargets = Random.Range( 4, 20 );
		
			Vector3 v = transform.position;
			v.x += Random.Range( -20, 20 );
			v.z += Random.Range( -20, 20 );
			
			NewTarget( v, "GenerateNewRandomTarget" );
		}					
	}

	/// <summary>
	/// Targets are frozen while the agent is disabled (dead, unless manualEnemy) or life is at
	/// zero.
	/// </summary>
	public void NewTarget( Vector3 t, string zone ) {
		
		if( ! meshAgent.enabled )
			return;
		
		if( GetDead() )
			return;
		
		actualTarget = t;
		
		actualTarget.y = transform.position.y;
	}
	
	/// <summary>
	/// EnemyRespawner calls this on every resurrect.
	/// </summary>
	public override void SetGeneralTarget( bool hasGT, Vector3 target, float t ) {
		hasGeneralTarget = hasGT;
		generalTarget = target;
		timerBeforeTakePlayerAsTarget = t;
	}

	public override bool GetDead() {
		return life <= 0;
	}

	public override bool GetCanBeRespawned() {
		// deadTime grows only while life is at or below zero, and the test is strict: a
		// respawnTime of 2 needs more than 2 seconds dead.
		if( deadState && GetDeadTime() > respawnTime )
			return true;
		
		return false;
	}
		
	public float GetDeadTime() {
		return deadTime;
	}

	/// <summary>
	/// The subclass hook runs first, then life drops by damage over resistance. Example: life 30,
	/// damage 50, resistance 2 leaves 5 and forces shooted_1 with its animation. Damage 120 takes
	/// life to -20, which is clamped to 0 before Kill. Blood and the red flash follow either way.
	/// </summary>
	protected override void GetShootedExtended ( RALNEVAN.Generic.GenericWeaponBase actualWeapon, Vector3 o, Vector3 p, float strikeSpeed, float lifeDamage ) {
		
		// Basic stuff
		GetShootedExtendedEvenMore( actualWeapon, o, p, strikeSpeed, lifeDamage );
		
		life -= lifeDamage / resistance;
		
		//	KILLED
		if( life <= 0 ) {
			life = 0;
			// Explosion is forced only for damage of 100 or more and a roll of 76..99, that is 24
			// of the 100 possible values.
			Kill( actualWeapon, o, p, strikeSpeed, lifeDamage >= 100 && Random.Range( 0, 100 ) > 75 );
		} else {
			ForceState( CharacterState.shooted_1, true );
		}

		// Generate particles (blood in this case!)
		if( ParticleHandler.Singleton )
			ParticleHandler.Singleton.NewBlood( o, Vector3.up );
		
		EmphasiseColor();
	}

	protected virtual void GetShootedExtendedEvenMore ( RALNEVAN.Generic.GenericWeaponBase actualWeapon, Vector3 o, Vector3 p, float strikeSpeed, float lifeDamage ) {
	}

	/// <summary>
	/// Setting life to 0 makes GetDead true even when Kill is called directly. The kill counters,
	/// HUD message and animation shutdown run before KillExtended, and only on the first call per
	/// life.
	/// </summary>
	public override void Kill ( RALNEVAN.Generic.GenericWeaponBase actualWeapon, Vector3 o, Vector3 p, float strikeSpeed, bool forceEnemyExplosion ) {
		
		if( deadState )
			return;

		life = 0.0f;
		 
		++BasicCounters.NUM_KILLED_ENEMIES_SINCE_START;
		++BasicCounters.NUM_KILLED_ENEMIES_PER_SCENE;
		++BasicCounters.NUM_KILLED_ENEMIES_PER_WAVE;
 
		if( MainHUD.Singleton ) {
			MainHUD.Singleton.ShowBasicMessage( "YOU HAVE KILLED " + BasicCounters.NUM_KILLED_ENEMIES_PER_SCENE + " " + hudName + "!", 1.0f ); 
		}
		
		deadState = true;

		if( actualLegacyAnimation ) {
			actualLegacyAnimation.Stop();
			actualLegacyAnimation.enabled = false;
		} else if( actualMecanimAnimator ) {
			
			actualMecanimAnimator.Stop();
			
			actualMecanimAnimator.enabled = false;
		}
		
		KillExtended( actualWeapon, o, p, strikeSpeed, forceEnemyExplosion );
	}

	/// <summary>
	/// Does nothing unless dead. The final position is always the given one, a new speed multiplier
	/// is drawn, the animation component is re-enabled, and then ResurrectExtended runs.
	/// </summary>
	public override void Resurrect(Vector3 position) {
		
		if( ! deadState )
			return;
		
		life = 100.0f;
		
		deadState= false;
		
		if( transform.position == BasicDefines.TOO_FAR_POSITION ) {
			transform.position = basePosition;
			transform.localPosition = baseLocalPosition;
		}
		
		transform.position = position;
		
		ChangeAgentSpeedMultiplier();
		
		if( actualLegacyAnimation ) {
			actualLegacyAnimation.Stop();
			actualLegacyAnimation.enabled= true;
		} else if( actualMecanimAnimator ) {
			
			actualMecanimAnimator.Stop();
			
			actualMecanimAnimator.enabled= true;
		}
			
		ResurrectExtended();
	}

	/// <summary>
	/// Casts the state to its enum index; the list is filled in Start, so a call before Start
	/// throws.
	/// </summary>
	protected string GetActualSelectedAnimationName () {
		return animationNameList[ (int)(characterState) ];
	}

	bool GetActualAnimationIsPlaying () {
		
		if( actualLegacyAnimation ) {
			
			return actualLegacyAnimation.IsPlaying( GetActualSelectedAnimationName() );
			
		} else if( actualMecanimAnimator ) {
			
			// For Mecanim a transition on layer 0, or the named state in its first loop, counts.
			AnimatorStateInfo stateInfo = actualMecanimAnimator.GetCurrentAnimatorStateInfo(0);
			return actualMecanimAnimator.IsInTransition(0) || ( stateInfo.IsName( GetActualSelectedAnimationName() ) && stateInfo.normalizedTime < 1 );
		}
			
		return false;
	}

	void SetAnimationNames () {
		animationNameList.Add( "Walk" );
		animationNameList.Add( "Attack_1" );
		animationNameList.Add( "Shooted_1" );
		animationNameList.Add( "Shooted_2" );
		animationNameList.Add( "Run" );
		animationNameList.Add( "Idle" );
	}
	
	void ChangeAgentSpeedMultiplier () {
		agentSpeedMultiplier = Random.Range( agentSpeedMultiplierRange.x, agentSpeedMultiplierRange.y );
	}
	
	/// <summary>
	/// Starts a 0.1 second red flash, which UpdateTimers shows only when changeColorToShowStates is
	/// on.
	/// </summary>
	void EmphasiseColor () {
		timerChangingColor = 0.1f;
	}
	 
	/// <summary>
	/// With changeColorToShowStates on, the colour is red while the flash timer is positive and the
	/// base colour otherwise, and black overrides both while dead. The target and random-target
	/// timers are clamped at 0.
	/// </summary>
	void UpdateTimers () {

		if( changeColorToShowStates ) {

			if( timerChangingColor <= 0 ) {
			
				timerChangingColor = 0;
				GetComponent<Renderer>().material.color = baseColor;
				
			} else {
			
				GetComponent<Renderer>().material.color = Color.red;
			}
			
			if( GetDead() ) {
				GetComponent<Renderer>().material.color = Color.black;
			}

			// The timer may dip below 0 for one frame; the next frame clamps it to 0.
			timerChangingColor -= Time.deltaTime;
		}
	
		timerBeforeTakePlayerAsTarget -= Time.deltaTime;
		if( timerBeforeTakePlayerAsTarget <= 0 ) {
			timerBeforeTakePlayerAsTarget = 0;
		}
		
		if( MainCharacter.Singleton == null || MainCharacter.Singleton.GetDeadState() ) {
			
			timeBetweenRandomTargets -= Time.deltaTime;
			if( timeBetweenRandomTargets <= 0 ) {
				timeBetweenRandomTargets = 0;
			}
			
		} else {
			
			// Integer Range excludes 9, giving 2..8 seconds.
			timeBetweenRandomTargets = Random.Range( 2, 9 );
			
		}
	}
	
	void UpdateDebug () {	
	}
	
	void UpdateSounds () {
		
		UpdateSoundsExtended();
	}
	
	/// <summary>
	/// With updateAnim, the new state's clip starts at once: CrossFade on legacy, Play on Mecanim,
	/// or both if both exist.
	/// </summary>
	void ForceState( CharacterState state, bool updateAnim ) {

		characterState = state;
		
		if( updateAnim ) {
			
			if( actualLegacyAnimation ) {
				actualLegacyAnimation.CrossFade( GetActualSelectedAnimationName() );
			}
			
			if( actualMecanimAnimator ) {
				actualMecanimAnimator.Play( GetActualSelectedAnimationName() );
			}
		}
	}
	
	/// <summary>
	/// Picks the target first, then runs the current state's case. The speed applied below comes
	/// from the state held at the start of the frame, while HandleLogicalStates may already have
	/// changed the state that drives the animation.
	/// </summary>
	void UpdateCharacterStatesByCharacterState () {
			
		if( manualEnemy )
			return;
		
		// SET BASIC TARGET
		
		if( MainCharacter.Singleton != null && ! MainCharacter.Singleton.GetDeadState() ) {
	
			// Player is the target
			if( timerBeforeTakePlayerAsTarget <= 0 ) {

				// TOO_FAR_POSITION stands for no decoy here; any other result makes the decoy the
				// target instead of the player.
				Vector3 v = BasicDefines.TOO_FAR_POSITION;
				if( DecoyHandler.Singleton ) {
					v = DecoyHandler.Singleton.GetNearDecoyPosition( transform.position );
				}
				
				if( v != BasicDefines.TOO_FAR_POSITION ) {
					NewTarget( v, "UpdateCharacterStatesByCharacterState C" );

				} else {
					NewTarget( MainCharacter.Singleton.transform.position, "UpdateCharacterStatesByCharacterState B" );
				}
				
				
			} else {

				// Without a general target the enemy targets its own position; that distance is 0,
				// so HandleLogicalStates picks attack_1 while the timer runs.
				if( ! hasGeneralTarget )
					generalTarget = transform.position;
				
				NewTarget( generalTarget, "UpdateCharacterStatesByCharacterState A" );
			}
			
		} else {	
			GenerateNewRandomTarget();
		}
			
		if( meshAgent.enabled ) {
			meshAgent.stoppingDistance = 2.0f;
		}
		
		// Defines
		bool updateAgentRotation = true;
		bool shouldGoToTarget = true;
		
		float speed = 1.0f;

		animationSpeed = 1;	
		
		// Speed is walking 2, running 6, attack and stopped 0, times agentSpeedMultiplier: running
		// with 1.5 gives 9. The shot states leave speed at its default of 1.
		switch ( characterState ) {
		case CharacterState.walking:
			speed = 2.0f;
			HandleLogicalStates();
			break;
		case CharacterState.attack_1:
			speed = 0.0f;
			HandleLogicalStates();
			break;
		case CharacterState.running:
			speed = 6.0f;
			HandleLogicalStates();
			break;
		case CharacterState.stopped:
			speed = 0.0f;
			updateAgentRotation = false;
			shouldGoToTarget = false;
			
			HandleLogicalStates();
			break;
			
		case CharacterState.shooted_1:
		case CharacterState.shooted_2:
				
			animationSpeed = 1;
			
			// The state stays shooted until its hit animation ends.
			if( ! GetActualAnimationIsPlaying() ) {
				HandleLogicalStates();
			}
		break;
		 
		}
		
		if( meshAgent.enabled ) {
			meshAgent.speed = agentSpeedMultiplier*speed;
			meshAgent.updateRotation= updateAgentRotation;
			
			// While standing still the enemy faces the target itself, since the agent only turns
			// it when moving.
			if( meshAgent.velocity == Vector3.zero ) {
				meshAgent.transform.LookAt( actualTarget );
			}
			
			// When stopped or static the previous destination stays set; only the speed of 0 holds
			// the agent.
			if( shouldGoToTarget && !staticEnemy) {
				meshAgent.destination = actualTarget;
			}
		}
		// END WALKING
		
		// DEAD!!
		if( GetDead() ) {
			
			// The cap keeps the float from growing without bound while the body lies dead.
			deadTime += Time.deltaTime;
			if( deadTime > 9999 ) {
				deadTime = 9999;
			}
			
		} else {
			deadTime = 0.0f;
		}
		
		// Legacy animation is cross-faded every frame, while Mecanim is cross-faded only once its
		// current clip has ended, so a running clip is not restarted.
		if( actualLegacyAnimation ) {

			actualLegacyAnimation[ GetActualSelectedAnimationName() ].speed = animationSpeed;
			actualLegacyAnimation.CrossFade( GetActualSelectedAnimationName() );

		} else if( actualMecanimAnimator && ! GetActualAnimationIsPlaying() ) {
			
			actualMecanimAnimator.CrossFade( GetActualSelectedAnimationName(), 0.25f );
		}
		
		UpdateCharacterStatesByCharacterStateExtended();
	}
	
	
	#region GENERIC_EXTENDED_FUNCTIONS
	
	protected virtual void StartExtended() {}
	
	protected virtual void UpdateSoundsExtended() {}
	
	protected virtual void UpdateCharacterStatesByCharacterStateExtended() {}
	
	protected virtual void KillExtended(  RALNEVAN.Generic.GenericWeaponBase actualWeapon, Vector3 o, Vector3 p, float strikeSpeed, bool forceEnemyExplosion  ) {}
	
	protected virtual void ResurrectExtended() {}
	
	#endregion GENERIC_EXTENDED_FUNCTIONS
	
	#endregion ADVANCED_GENERIC

	#region UNITY_EVENTS
	
	/// <summary>
	/// Saving the positions and running StartExtended before the components are fetched lets a
	/// subclass set actualLegacyAnimation and actualMecanimAnimator first.
	/// </summary>
	void Start () {

		// Save for respawn!
		basePosition = transform.position;
		baseLocalPosition = transform.localPosition;
		
		// ALWAYS!
		StartExtended();

		meshAgent = transform.GetComponent<NavMeshAgent>();
		
		characterController = transform.GetComponent<CharacterController>();
		
		genericIndicator= transform.GetComponent<RALNEVAN.Generic.GenericIndicator>();
		
		if( changeColorToShowStates ) {
			baseColor = GetComponent<Renderer>().material.color;
		}
		
		ChangeAgentSpeedMultiplier();
		
		SetAnimationNames();
	}
	
	void OnTriggerEnter(Collider col) {

		// The player shooted this enemy and update life!
		GenericPhyBullet b = ( GenericPhyBullet ) col.gameObject.GetComponent( typeof(GenericPhyBullet) );
		if( b ) {
			// The bullet's position is passed as both origin and point, and its Rigidbody speed as
			// strikeSpeed, so the bullet object must have a Rigidbody.
			GetShooted( b.LinkedWeapon, b.transform.position, b.transform.position, col.gameObject.GetComponent<Rigidbody>().velocity.magnitude, b.LinkedWeapon.Damage, "OnTriggerEnter" );
		}
	}

	void OnCollisionEnter(Collision col) {
		
		// The player shooted this enemy and update life!
		GenericPhyBullet b = ( GenericPhyBullet ) col.collider.gameObject.GetComponent( typeof(GenericPhyBullet) );
		if( b ) {
			GetShooted( b.LinkedWeapon, b.transform.position, b.transform.position, col.gameObject.GetComponent<Rigidbody>().velocity.magnitude, b.LinkedWeapon.Damage, "OnTriggerEnter" );
		}
	}
	
	/// <summary>
	/// Runs first in Update so the agent's enabled flag, which NewTarget checks, matches this
	/// frame's death state. The indicator follows deadState even for manual enemies.
	/// </summary>
	void UpdateCharacterBasics () {
		
		if( !manualEnemy ) {
			
			meshAgent.enabled = (! deadState);
			
			characterController.enabled = (! deadState);
		}
		
		if( genericIndicator )
			genericIndicator.isActive = (! deadState);
	}

	// Update is called once per frame
	void Update () {
		UpdateCharacterBasics();
		
		UpdateCharacterStatesByCharacterState();
		
		UpdateTimers();
		
		UpdateSounds();
		
		UpdateDebug();
	}
	
	#endregion UNITY_EVENTS
	
	
}
}
