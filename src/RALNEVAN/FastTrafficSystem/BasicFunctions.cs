using UnityEngine;

namespace RALNEVAN.FastTrafficSystem
{
	public static class BasicFunctions
	{
		public static Transform GetTransformInChildsByName(Transform mainTransform, string name)
		{
			return RALNEVAN.LowPolyCarPack.CarShowHandler.GetTransformInChildsByName(mainTransform, name);
		}



		/// <summary>
		/// The GenericTrafficVehicle on the transform or the nearest of its parents, or null.
		/// </summary>
		public static GenericTrafficVehicle GetParentTrafficGenericVehicle(Transform actualTransform)
		{
			return actualTransform.GetComponentInParent<GenericTrafficVehicle>();
		}



		/// <summary>
		/// The scene object with this name, made empty at the origin when there is none.
		/// </summary>
		public static GameObject CreateContainerIfNotExists(string name)
		{
			GameObject container = GameObject.Find(name);
			if (!container)
			{
				container = new GameObject(name);
			}

			return container;
		}
	}
}
