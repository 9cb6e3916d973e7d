using UnityEngine;

namespace RALNEVAN.Generic
{
	/// <summary>
	/// What enemies read from the weapon that hit them.
	/// </summary>
	public class GenericWeaponBase : MonoBehaviour
	{
		public float Damage = 25.0f;
		public bool MeatExplosionAllowed = true;
	}
}
