/*
 * Marker carrying the damage a traffic vehicle receives when this object collides with it.
 */
using UnityEngine;

namespace RALNEVAN.FastTrafficSystem
{
	public class GenericTrafficVehicleKiller : MonoBehaviour
	{
		public float damage = 100;

		void OnCollisionEnter(Collision col)
		{

		}
	}
}
