using UnityEngine;

namespace RALNEVAN.OneClickCarCreator
{
	/// <summary>
	/// Drives a real car. Traffic vehicles keep it on their "Real" child, disabled while the car
	/// is an impostor, and compare it to tell cars apart.
	/// </summary>
	public class CarController : MonoBehaviour
	{
	}
}
