using UnityEngine;

namespace RALNEVAN.OneClickWeaponCreator
{
	/// <summary>
	/// The HUD's crosshair; MainHUD shows it unless the player aims.
	/// </summary>
	public class GenericCrosshair : MonoBehaviour
	{
	}
}
