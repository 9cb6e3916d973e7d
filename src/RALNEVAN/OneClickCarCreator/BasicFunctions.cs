using UnityEngine;

namespace RALNEVAN.OneClickCarCreator
{
	public static class BasicFunctions
	{
		/// <summary>
		/// The CarController on the transform or the nearest of its parents, or null.
		/// </summary>
		public static CarController GetParentCarController(Transform actualTransform)
		{
			return actualTransform.GetComponentInParent<CarController>();
		}
	}
}
