using UnityEngine;

namespace RALNEVAN.Characters.FirstPerson
{
	/// <summary>
	/// The player's first-person controller. Traffic vehicles that touch it become real.
	/// </summary>
	public class RALNEVANFirstPersonController : MonoBehaviour
	{
	}
}
