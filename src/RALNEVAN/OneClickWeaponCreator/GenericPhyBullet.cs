using UnityEngine;

namespace RALNEVAN.OneClickWeaponCreator
{
	/// <summary>
	/// A pooled bullet. It flies from its weapon's launch zone, reaches enemies through their
	/// triggers, and hands the first solid surface it crosses to its shooter's CatchBulletHit.
	/// </summary>
	[RequireComponent(typeof(Rigidbody))]
	public class GenericPhyBullet : MonoBehaviour
	{
		//--------[BULLET]
		const float SPEED = 40.0f;
		MainCharacter shooter;
		GenericWeapon linkedWeapon;
		float lifeTime;
		Vector3 lastPosition;

		//--------[ACCESORS]
		public GenericWeapon LinkedWeapon { get { return linkedWeapon; } }

		//--------[SHOOT_BULLET]
		/// <summary>
		/// The bullet lives lifeTime seconds and leaves up to dispersion degrees off rotation.
		/// </summary>
		public void ShootBullet(MainCharacter actualShooter, GenericWeapon weapon, float time, float dispersion, Quaternion rotation)
		{
			shooter = actualShooter;
			linkedWeapon = weapon;
			lifeTime = time;
			transform.position = weapon.LaunchZone.position;
			transform.rotation = rotation * Quaternion.Euler(Random.Range(-dispersion, dispersion), Random.Range(-dispersion, dispersion), 0);
			lastPosition = transform.position;
			GetComponent<Rigidbody>().velocity = SPEED * transform.forward;
		}

		//--------[UPDATE]
		void Update()
		{
			// The way flown since the last frame is checked for a solid surface; triggers let the
			// bullet through.
			RaycastHit hit;
			if (BasicFunctions.GetHitOnTheWay(lastPosition, transform.position, out hit))
			{
				shooter.CatchBulletHit(hit);
				gameObject.SetActive(false);
			}
			lastPosition = transform.position;

			lifeTime -= Time.deltaTime;
			if (lifeTime <= 0) gameObject.SetActive(false);
		}
	}
}
