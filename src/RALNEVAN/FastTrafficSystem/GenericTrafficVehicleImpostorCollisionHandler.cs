/*
 * Added by CarTrafficVehicle to each impostor child. It passes killer hits to the parent vehicle
 * as MakeItReal, and disables any colliding collider named CharacterRigidBody so that collider no
 * longer touches anything.
 */
using UnityEngine;

namespace RALNEVAN.FastTrafficSystem
{
	public class GenericTrafficVehicleImpostorCollisionHandler : MonoBehaviour
	{
		private GenericTrafficVehicle actualGenericTrafficVehicle = null;



		void Awake()
		{
			actualGenericTrafficVehicle = BasicFunctions.GetParentTrafficGenericVehicle(transform);
		}



		void OnCollisionEnter(Collision col)
		{
			if (col.collider.GetComponent<GenericTrafficVehicleKiller>())
			{
				actualGenericTrafficVehicle.MakeItReal("GenericTrafficVehicleImpostorCollisionHandler -> OnCollisionEnter");
				return;
			}

			if (col.collider.name == "CharacterRigidBody")
			{
				col.collider.enabled = false;
			}
		}
	}
}
