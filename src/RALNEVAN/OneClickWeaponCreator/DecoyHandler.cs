/*
 * Answers which working decoy is close enough to draw a given position; the singleton is set in
 * Start.
 */
using UnityEngine;

namespace RALNEVAN.OneClickWeaponCreator
{
	public class DecoyHandler : MonoBehaviour
	{
		//--------[DECOY_HANDLER]
		public bool allowDecoyThrowing;
		
		//--------[SINGLETON]
		public static DecoyHandler Singleton = null;

		//--------[START]
		void Start ()
		{
			Singleton = this;
		}
		
		//--------[GET_NEAR_DECOY_POSITION]
		public Vector3 GetNearDecoyPosition(Vector3 tPosition)
		{
			Vector3 returnPos = BasicDefines.TOO_FAR_POSITION;
			
			// Every decoy in range overwrites the result, so the last one in list order wins, not
			// the nearest; with none in range the caller gets TOO_FAR_POSITION.
			for (int i=0; i<GenericDecoy.decoyList.Count; i++)
			{
				if (GenericDecoy.decoyList[i].GetIsWorking())
				if (Vector3.Distance(tPosition, GenericDecoy.decoyList[i].transform.position) < GenericDecoy.decoyList[i].Influence)
					returnPos = GenericDecoy.decoyList[i].transform.position;
			}
			
			return returnPos;
		}
	}
}
