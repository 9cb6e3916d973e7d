using UnityEngine;

namespace RALNEVAN.OneClickWeaponCreator
{
	/// <summary>
	/// A pooled missile. It works from its launch until it bursts at the first solid surface on
	/// its way, which goes to its shooter's CatchBulletHit, or its flight time runs out. Only an
	/// idle one can be launched.
	/// </summary>
	[RequireComponent(typeof(Rigidbody))]
	public class GenericMisil : MonoBehaviour
	{
		//--------[MISIL]
		public const int MAX_MISIL_NUMBER = 3;
		const float SPEED = 30.0f;
		const float FLIGHT_TIME = 3.0f;
		bool working = false;
		float flightTime;
		MainCharacter shooter;
		GenericWeapon linkedWeapon;
		Vector3 lastPosition;

		public bool GetIsWorking()
		{
			return working;
		}

		//--------[THROW_MISIL]
		public void ThrowMisil(MainCharacter actualShooter, GenericWeapon weapon, Vector3 position, Quaternion rotation, Vector3 direction)
		{
			shooter = actualShooter;
			linkedWeapon = weapon;
			lastPosition = position;
			transform.position = position;
			transform.rotation = rotation;
			GetComponent<Rigidbody>().velocity = SPEED * direction.normalized;
			flightTime = FLIGHT_TIME;
			working = true;
		}

		//--------[UPDATE]
		void Update()
		{
			RaycastHit hit;
			if (BasicFunctions.GetHitOnTheWay(lastPosition, transform.position, out hit))
			{
				shooter.CatchBulletHit(hit);
				BasicFunctions.Explode(linkedWeapon, hit.point, GetComponent<Rigidbody>().velocity.magnitude, "GenericMisil");
				flightTime = 0;
			}
			lastPosition = transform.position;

			flightTime -= Time.deltaTime;
			if (flightTime <= 0)
			{
				working = false;
				gameObject.SetActive(false);
			}
		}
	}
}
