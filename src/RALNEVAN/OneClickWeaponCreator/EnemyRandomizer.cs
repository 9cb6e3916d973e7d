/*
 * Gives an enemy a random look, both on Awake (also in the editor) and whenever RandomizeEnemy is
 * called again. baseEnemy gets an extra random yaw of 0 to 359 degrees, added to its current
 * rotation. When baseMesh is set, this object is mirrored on X half the time, and baseMesh gets a
 * random material and mesh from the lists. Any exception is caught and only logged.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
 
namespace RALNEVAN.OneClickWeaponCreator {
[ExecuteInEditMode]
public class EnemyRandomizer : MonoBehaviour {
 
	/// <summary>
	/// The base enemy, the game object that will rotate.
	/// </summary>
	public GameObject baseEnemy;
	public GameObject baseMesh;
	
	public List<Material> materialList = new List<Material>();
	public List<Mesh> meshList = new List<Mesh>();
	
	// Use this for initialization
	void Awake () {
		RandomizeEnemy();
	}
	
	public void RandomizeEnemy () {

	try {

		// RANDOM ROTATION
		if( baseEnemy != null ) {
		
			baseEnemy.gameObject.transform.Rotate( UnityEngine.Random.Range( 0, 360 )*Vector3.up );
		}
		
		if( baseMesh != null ) {
		
			// RANDOM FLIP
			if( UnityEngine.Random.Range( 0, 100 ) < 50 ) {
				Vector3 s = transform.localScale;
				// The mirror is applied to the object holding this component, not to baseMesh.
				s.x *= -1.0f;
				
				transform.localScale = s;
			}

			// RANDOM MATERIAL
			int size = materialList.Count;
			int randomMaterial = UnityEngine.Random.Range( 0, size );
			// Integer Random.Range excludes its max, so with items the index is already in range;
			// with an empty list the index becomes -1 and the lookup throws into the catch.
			if( randomMaterial > size - 1 )
				randomMaterial = size - 1;
			baseMesh.GetComponent<Renderer>().material = materialList[ randomMaterial ];
			
			// RANDOM MESH
			int meshArraySize = meshList.Count;
			int randomMesh = UnityEngine.Random.Range( 0, meshArraySize );
			if( randomMesh > meshArraySize - 1 )
				randomMesh = meshArraySize - 1;
			baseMesh.GetComponent<SkinnedMeshRenderer>().sharedMesh = meshList[ randomMesh ];
		}
		
	} catch {
		 Debug.Log("NOTE -> perhaps some work is not finished");
	}

	
	}
}
}
