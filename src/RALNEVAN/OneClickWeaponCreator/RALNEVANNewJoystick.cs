using UnityEngine;

namespace RALNEVAN.OneClickWeaponCreator
{
	/// <summary>
	/// The on-screen joystick: JoystickInput is its tilt, from -1 to 1 on each axis.
	/// </summary>
	public class RALNEVANNewJoystick : MonoBehaviour
	{
		//--------[SINGLETON]
		public static RALNEVANNewJoystick Singleton = null;

		//--------[INPUT]
		public Vector2 JoystickInput = Vector2.zero;

		//--------[AWAKE]
		void Awake()
		{
			Singleton = this;
		}
	}
}
