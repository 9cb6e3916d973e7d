using UnityEngine;

namespace RALNEVAN.Generic
{
	/// <summary>
	/// An obstacle that stops the vehicles that touch it. Vehicles look for the component.
	/// </summary>
	public class GenericObstacleBase : MonoBehaviour
	{
	}
}
