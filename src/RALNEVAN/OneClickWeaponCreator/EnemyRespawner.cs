/*
 * Keeps a fixed pool of maxEnemies enemies from one prefab, all spawning at this object's
 * position. Start hides this object's renderer and creates the pool under the "_ENEMIES"
 * container. Update then resurrects every enemy on the first frame, and afterwards each one that
 * reports it can be respawned. Each resurrected enemy gets the general-target settings and a new
 * random respawn delay. allowRespawn only switches each enemy's detection distance between 5000
 * and 1.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace RALNEVAN.OneClickWeaponCreator {
public class EnemyRespawner : MonoBehaviour {
	
	//INDEX
	public Vector2 waveIndexRange = Vector2.zero;
	
	bool firstTime= true;
	
	public Vector2 respawnTimeRange= new Vector2( 2.0f, 2.0f );
	
	/// The base enemy to instantiate.
	public RALNEVAN.Generic.GenericEnemyBase enemyPrefab;
	
	public int maxEnemies = 4;
	
	[HideInInspector]
	public bool allowRespawn = true;
	
	public bool hasGeneralTarget = false;
	
	public Vector3 generalTarget = Vector3.zero;
	
	public float timerBeforeTakePlayerAsTarget = 0;
	
	List<RALNEVAN.Generic.GenericEnemyBase> enemyList = new List<RALNEVAN.Generic.GenericEnemyBase>();
		
	private GameObject enemyContainer;

	// Use this for initialization
	void Start () {

		enemyContainer = BasicFunctions.CreateContainerIfNotExists( "_ENEMIES" );

		//Try to avoid Rendering when possible

		GetComponent<Renderer>().enabled = false;

		for( int i = 0; i < maxEnemies; ++i ) {
			
			RALNEVAN.Generic.GenericEnemyBase e = Instantiate( enemyPrefab, transform.position, Quaternion.identity );
			e.name = enemyPrefab.name;
			
			e.detectionDistance = 5000.0f;
						
			e.transform.parent = enemyContainer.transform;			
			
			e.respawnTime = respawnTimeRange.x;
			
			enemyList.Add( e );
		}	
		
	}

	// Update is called once per frame
	void Update () {
	
		for( int i = 0; i < enemyList.Count; ++i ) {
		
			if( allowRespawn ) {
				enemyList[ i ].detectionDistance = 5000.0f;
			} else {
				enemyList[ i ].detectionDistance = 1.0f;
            }
			
			// firstTime forces a Resurrect of the whole pool on the first Update, whatever each
			// enemy reports.
			if( enemyList[ i ].GetCanBeRespawned() || firstTime ) {
				
				enemyList[ i ].Resurrect(transform.position);
				
				enemyList[ i ].SetGeneralTarget( hasGeneralTarget, generalTarget, timerBeforeTakePlayerAsTarget );
				 
				// Float Random.Range includes both ends, so the default (2, 2) always gives 2
				// seconds.
				enemyList[ i ].respawnTime = UnityEngine.Random.Range( respawnTimeRange.x, respawnTimeRange.y );
			}
		}
		
		firstTime = false;
	}
}
}
