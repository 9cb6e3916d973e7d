using UnityEngine;

namespace RALNEVAN.OneClickWeaponCreator
{
	/// <summary>
	/// Put on the third-person body so that its animations have a receiver for their events.
	/// </summary>
	public class AnimatedModelEventReceiver : MonoBehaviour
	{
	}
}
