using UnityEngine;

namespace RALNEVAN.OneClickWeaponCreator
{
	/// <summary>
	/// A pooled grenade, thrown along its weapon's launch zone. It bursts at the first solid
	/// surface on its way, which goes to its shooter's CatchBulletHit, or when its fuse runs out.
	/// </summary>
	[RequireComponent(typeof(Rigidbody))]
	public class GenericPhyGrenade : MonoBehaviour
	{
		//--------[GRENADE]
		const float SPEED = 20.0f;
		const float FUSE_TIME = 2.0f;
		float fuse;
		MainCharacter shooter;
		GenericWeapon linkedWeapon;
		Vector3 lastPosition;

		//--------[LAUNCH_GRENADE]
		public void LaunchGrenade(MainCharacter actualShooter, GenericWeapon weapon)
		{
			shooter = actualShooter;
			linkedWeapon = weapon;
			transform.position = weapon.LaunchZone.position;
			transform.rotation = weapon.LaunchZone.rotation;
			GetComponent<Rigidbody>().velocity = SPEED * weapon.LaunchZone.forward;
			fuse = FUSE_TIME;
			lastPosition = transform.position;
		}

		//--------[UPDATE]
		void Update()
		{
			RaycastHit hit;
			bool struck = BasicFunctions.GetHitOnTheWay(lastPosition, transform.position, out hit);
			lastPosition = transform.position;
			if (struck) shooter.CatchBulletHit(hit);

			fuse -= Time.deltaTime;
			if (struck || fuse <= 0)
			{
				BasicFunctions.Explode(linkedWeapon, struck ? hit.point : transform.position, GetComponent<Rigidbody>().velocity.magnitude, "GenericPhyGrenade");
				gameObject.SetActive(false);
			}
		}
	}
}
