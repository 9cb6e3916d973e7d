using UnityEngine;

namespace RALNEVAN.SpecialInput
{
	/// <summary>
	/// The scripts read their virtual buttons here.
	/// </summary>
	public static class RALNEVANCrossPlatformInputManager
	{
		public static bool GetButtonUp(string name)
		{
			return Input.GetButtonUp(name);
		}
	}
}
