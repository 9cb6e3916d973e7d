using UnityEngine;

namespace RALNEVAN.Generic
{
	/// <summary>
	/// A marker over an object, shown while isActive; enemies switch it off while dead.
	/// </summary>
	public class GenericIndicator : MonoBehaviour
	{
		public bool isActive = true;
	}
}
