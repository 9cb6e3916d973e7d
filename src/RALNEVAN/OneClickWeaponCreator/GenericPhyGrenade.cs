using UnityEngine;

namespace RALNEVAN.OneClickWeaponCreator
{
	/// <summary>
	/// A pooled grenade, thrown along its weapon's launch zone until its fuse runs out.
	/// </summary>
	[RequireComponent(typeof(Rigidbody))]
	public class GenericPhyGrenade : MonoBehaviour
	{
		//--------[GRENADE]
		const float SPEED = 20.0f;
		const float FUSE_TIME = 2.0f;
		float fuse;

		//--------[LAUNCH_GRENADE]
		public void LaunchGrenade(MainCharacter shooter, GenericWeapon weapon)
		{
			transform.position = weapon.LaunchZone.position;
			transform.rotation = weapon.LaunchZone.rotation;
			GetComponent<Rigidbody>().velocity = SPEED * weapon.LaunchZone.forward;
			fuse = FUSE_TIME;
		}

		//--------[UPDATE]
		void Update()
		{
			fuse -= Time.deltaTime;
			if (fuse <= 0) gameObject.SetActive(false);
		}
	}
}
