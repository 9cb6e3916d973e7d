using UnityEngine;

namespace RALNEVAN.OneClickWeaponCreator
{
	public static class BasicDefines
	{
		/// <summary>
		/// Where unused objects are parked, and the answer when there is no decoy.
		/// </summary>
		public static readonly Vector3 TOO_FAR_POSITION = new Vector3(99999, 99999, 99999);
	}
}
