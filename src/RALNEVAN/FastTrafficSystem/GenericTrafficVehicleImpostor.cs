/*
 * Caches the CarController of the sibling named 'Real', so a trigger can tell whether an impostor
 * belongs to the same car.
 */
using UnityEngine;
using RALNEVAN.OneClickCarCreator;

namespace RALNEVAN.FastTrafficSystem
{
	public class GenericTrafficVehicleImpostor : MonoBehaviour
	{
		private CarController carController = null;



		void Awake()
		{
			carController = BasicFunctions.GetTransformInChildsByName(transform.parent, "Real").gameObject.GetComponent<CarController>();
		}



		public CarController CarController
		{
			get
			{
				return carController;
			}
		}
	}
}
