using UnityEngine;

namespace RALNEVAN.Generic
{
	/// <summary>
	/// A zone in which vehicles do not stop. Vehicles look for the component.
	/// </summary>
	public class GenericNonStopZone : MonoBehaviour
	{
	}
}
