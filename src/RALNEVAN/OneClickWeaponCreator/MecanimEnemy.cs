/*
 * Enemy built on GenericEnemy for a model under a "Character" child, with optional numbered
 * "MeatPiece N" children. StartExtended collects the animation components, randomizers, the
 * EnemyKillerElement (given this enemy's damage) and the meat pieces, and puts child rigidbodies
 * to rest. KillExtended turns the body over to physics, plays a death sound and may burst the meat
 * pieces. ResurrectExtended undoes this and re-randomizes the look. The killer element is active
 * only while the enemy is alive.
 */
using UnityEngine;
using System.Collections.Generic;

namespace RALNEVAN.OneClickWeaponCreator {
public class MecanimEnemy : GenericEnemy {
	
	#region IMPORTANT_TEMP
	
	EnemyRandomizer EnemyRandomizer;
	RALNEVAN.Generic.MaterialRandomizer MaterialRandomizer;
	EnemyKillerElement enemyKillerElement;
	GameObject Character;
	
	/// <summary>
	/// Particle for the blood when meat explodes
	/// </summary>
	public GameObject meatBloodExplosionParticle;
	
	[HideInInspector]
	public bool manualChildRigidBodiesEnabling = false;
	
	public List< AudioClip > deadSoundList = new List<AudioClip>();
	public List< AudioClip > walkingSoundList = new List<AudioClip>();
	
	/// <summary>
	/// The first walking sound comes after 4 seconds, and later ones come every 13..29 seconds.
	/// </summary>
	float counterBetweenWalkingSounds = 4;
	
	#endregion IMPORTANT_TEMP

	
	#region VARIABLES
	
	List< MeatPiece > meatPiecesList = new List< MeatPiece >();
	
	#endregion VARIABLES
	
	#region METHODS
	
	#region GENERIC_EXTENDED_FUNCTIONS
	
	protected override void StartExtended () {
		
		// Both components are fetched, but GenericEnemy uses the legacy Animation whenever one
		// exists.
		actualLegacyAnimation = transform.Find( "Character" ).gameObject.transform.GetComponent<Animation>();
		actualMecanimAnimator = transform.Find( "Character" ).gameObject.transform.GetComponent<Animator>();
		
		EnemyRandomizer = transform.FindChild( "Character" ).GetComponent<EnemyRandomizer>();
		MaterialRandomizer = transform.FindChild( "Character" ).GetComponent<RALNEVAN.Generic.MaterialRandomizer>();
		
	    enemyKillerElement = BasicFunctions.GetTransformInChildsByName( transform, "EnemyKillerElement" ).GetComponent<EnemyKillerElement>();
		enemyKillerElement.SetDamageWhenAttack( damageWhenAttack );
		
		BasicFunctions.DesactivateChildsRigidBody( transform );

		Character = BasicFunctions.GetTransformInChildsByName( transform, "Character" ).gameObject;
		
		// The scan starts at "MeatPiece 1" and stops at the first missing name or MeatPiece
		// component: children 1, 2 and 4 yield only 1 and 2.
		int i = 1;
		while( true ) {
			Transform t = BasicFunctions.GetTransformInChildsByName( transform, "MeatPiece " + i );
			if( t ) {
				MeatPiece m = t.GetComponent<MeatPiece>();
				if( m ) {
					meatPiecesList.Add( m );
					++i;
				} else {
					break;
				}
				
			} else {
				break;
			}
		}
	}

	protected override void UpdateSoundsExtended () {
		
		//Walking sound
		if( ! GetDead() ) {
			if( counterBetweenWalkingSounds <= 0 ) {
				counterBetweenWalkingSounds = Random.Range( 13, 30 );
				int n = Random.Range( 0, walkingSoundList.Count );
				BasicFunctions.PlaySound( GetComponent<AudioSource>(), walkingSoundList[ n ], 0.02f );
			}
			counterBetweenWalkingSounds -= Time.deltaTime;
		}
	}
	
	protected override void UpdateCharacterStatesByCharacterStateExtended () {
		
		enemyKillerElement.gameObject.SetActive( ! GetDead() );
	}
	
	protected override void KillExtended (  RALNEVAN.Generic.GenericWeaponBase actualWeapon, Vector3 o, Vector3 p, float strikeSpeed, bool forceEnemyExplosion  ) {
	
		// Desactivate collider!
		GetComponent<CapsuleCollider>().enabled = false;

		// Play dead sound
		BasicFunctions.StopSound( GetComponent<AudioSource>() );
		// Integer Range excludes Count, so every clip can be picked.
		int n = UnityEngine.Random.Range( 0, deadSoundList.Count );
		BasicFunctions.PlaySound( GetComponent<AudioSource>(), deadSoundList[ n ], 0.1f );
		
		//Enable rigidbody
		if( ! manualChildRigidBodiesEnabling ) {

			BasicFunctions.ActivateChildsRigidBody( transform );

			// The hit origin, point and strike speed go to the now-active child rigidbodies.
			BasicFunctions.SetVelocityToAllChildsInRadiusOfPosition( transform, o, p, strikeSpeed, 1.0f );
		}

		
		// Meat pieces explosions!
		bool meatExplosionAllowed = Random.Range( 0, 100 ) < 35 || forceEnemyExplosion;

		if( actualWeapon && ! actualWeapon.MeatExplosionAllowed ) {
			meatExplosionAllowed = false;
		}
		
		if( ( meatPiecesList.Count > 0 ) && meatExplosionAllowed ) {

			if( meatBloodExplosionParticle ) {
				
				// The burst particle is kept under "_PARTICLES" and destroyed after 0.5 seconds.
				GameObject container = BasicFunctions.CreateContainerIfNotExists( "_PARTICLES" );
				
				GameObject particle = GameObject.Instantiate( meatBloodExplosionParticle, transform.position, Quaternion.identity );
				particle.transform.parent = container.transform;
			
				GameObject.Destroy( particle, 0.5f );
			
			}
			
			for( int i = 0; i < ( meatPiecesList.Count ); ++i ) {
				meatPiecesList[ i ].Free( o, p, strikeSpeed );
				
			}
			
			// The model is hidden so that only the freed meat pieces remain.
			Character.SetActive( false );
		}
	}
	
	/// <summary>
	/// Child bodies are stopped before being deactivated, the look is re-randomized, the meat
	/// pieces are reattached, and then the collider and model come back.
	/// </summary>
	protected override void ResurrectExtended () {
		
		// Try to stop the child rigidbodies
		BasicFunctions.StopChildsRigidBody( transform );
		
		BasicFunctions.DesactivateChildsRigidBody( transform );

		if( EnemyRandomizer ) {
			EnemyRandomizer.RandomizeEnemy();
		}
		
		if( MaterialRandomizer ) {
			MaterialRandomizer.RandomizeMaterial();
		}
		
		for( int i = 0; i < ( meatPiecesList.Count ); ++i ) {
			meatPiecesList[ i ].Parentize();
		}
		
		GetComponent<CapsuleCollider>().enabled = true;
		
		Character.SetActive( true );
	}
	
	#endregion GENERIC_EXTENDED_FUNCTIONS
	
	#endregion METHODS
	
}
}
