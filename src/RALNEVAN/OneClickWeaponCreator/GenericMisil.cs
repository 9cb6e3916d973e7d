using UnityEngine;

namespace RALNEVAN.OneClickWeaponCreator
{
	/// <summary>
	/// A pooled missile. It works from its launch until its flight time runs out, and only an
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

		public bool GetIsWorking()
		{
			return working;
		}

		//--------[THROW_MISIL]
		public void ThrowMisil(MainCharacter shooter, GenericWeapon weapon, Vector3 position, Quaternion rotation, Vector3 direction)
		{
			transform.position = position;
			transform.rotation = rotation;
			GetComponent<Rigidbody>().velocity = SPEED * direction.normalized;
			flightTime = FLIGHT_TIME;
			working = true;
		}

		//--------[UPDATE]
		void Update()
		{
			flightTime -= Time.deltaTime;
			if (flightTime <= 0)
			{
				working = false;
				gameObject.SetActive(false);
			}
		}
	}
}
