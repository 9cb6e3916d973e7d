using UnityEngine;

namespace RALNEVAN.Generic
{
	/// <summary>
	/// A waypoint of a path. Vehicles look for the component.
	/// </summary>
	public class GenericPathPoint : MonoBehaviour
	{
	}
}
