using UnityEngine;

namespace RALNEVAN.Generic
{
	/// <summary>
	/// What respawners, weapons and the player call on any enemy. Subclasses keep their own life
	/// and override the virtual members.
	/// </summary>
	public class GenericEnemyBase : MonoBehaviour
	{
		public float detectionDistance = 30.0f;
		public float respawnTime = 5.0f;
		public float damageWhenAttack = 10.0f;
		[HideInInspector] public GenericWeaponBase lastGenericWeaponBase = null;



		void Awake()
		{
			AwakeExtended();
		}



		/// <summary>
		/// A hit by a weapon: o is where it came from, p where it struck. zone names the caller.
		/// </summary>
		public void GetShooted(GenericWeaponBase actualWeapon, Vector3 o, Vector3 p, float strikeSpeed, float lifeDamage, string zone)
		{
			lastGenericWeaponBase = actualWeapon;
			GetShootedExtended(actualWeapon, o, p, strikeSpeed, lifeDamage);
		}



		protected virtual void AwakeExtended()
		{

		}



		protected virtual void GetShootedExtended(GenericWeaponBase actualWeapon, Vector3 o, Vector3 p, float strikeSpeed, float lifeDamage)
		{

		}



		public virtual void Resurrect(Vector3 position)
		{

		}



		public virtual bool GetCanBeRespawned()
		{
			return false;
		}



		public virtual bool GetDead()
		{
			return false;
		}



		public virtual void Kill(GenericWeaponBase actualWeapon, Vector3 o, Vector3 p, float strikeSpeed, bool forceEnemyExplosion)
		{

		}



		/// <summary>
		/// t is how many seconds the enemy heads for target before it takes the player.
		/// </summary>
		public virtual void SetGeneralTarget(bool hasGeneralTarget, Vector3 target, float t)
		{

		}
	}
}
