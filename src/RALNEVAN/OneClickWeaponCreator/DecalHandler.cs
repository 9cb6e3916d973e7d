/*
 * Keeps a fixed ring of bullet-mark objects and moves the oldest one onto each surface a raycast
 * hits. Start fills the ring with maxDecals copies of the prefab, parked at TOO_FAR_POSITION under
 * this object, and AddDecal cycles an index through the list, so with the default 100 the 101st
 * mark reuses the first slot.
 */
using UnityEngine;
using System.Collections.Generic;

namespace RALNEVAN.OneClickWeaponCreator
{
	public class DecalHandler : MonoBehaviour
	{
		//--------[DECAL]
		public GameObject bulletDecal;
		int actualDecalIndex = 0;
		public int maxDecals = 100;
		List<GameObject> bulletDecalList = new List<GameObject>();

		//--------[SINGLETON]
		public static DecalHandler Singleton = null;

		//--------[START]
		void Start ()
		{
			Singleton = this;
			
			if (bulletDecal != null) 
			{
				for (int i=0; i<maxDecals; i++) 
				{
					GameObject bulletDecalObject = GameObject.Instantiate(bulletDecal);	
					bulletDecalObject.transform.position = BasicDefines.TOO_FAR_POSITION;
					bulletDecalObject.transform.parent = this.transform;
					bulletDecalObject.name = "BulletDecall";
					bulletDecalList.Add(bulletDecalObject);
				}
			} else {
				Debug.Log("NOTE -> bulletDecal prefab not defined, you have to add it");
			}
		}

		//--------[ADD_DECAL]
		public void AddDecal(RaycastHit hit)  
		{	
			if (DecalAndParticleType.GetDecalType(hit.collider) != DecalAndParticleType.DecalType.noDecal)
			if (hit.collider)
			if (hit.collider.gameObject)
			{		
				// A mark destroyed with the object it hung on is made anew before its slot is reused.
				if (!bulletDecalList[actualDecalIndex]) bulletDecalList[actualDecalIndex] = GameObject.Instantiate(bulletDecal);
				// Offsets the mark 0.01 units out along the normal so it sits just above the
				// surface instead of inside it.
				bulletDecalList[actualDecalIndex].transform.position = hit.point + 0.01f  * hit.normal.normalized;
				// Turns the prefab's up axis to face along the surface normal.
				bulletDecalList[actualDecalIndex].transform.rotation = Quaternion.FromToRotation(Vector3.up, hit.normal);
				bulletDecalList[actualDecalIndex].transform.parent = hit.collider.transform;
				actualDecalIndex++;
				// Wraps to 0 at the end of the list, so with three slots the order runs 0, 1, 2,
				// 0.
				if (actualDecalIndex >= bulletDecalList.Count) actualDecalIndex = 0;
			} 
		}
	}
}
