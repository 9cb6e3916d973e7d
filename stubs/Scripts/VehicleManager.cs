// Stand-in for an outside script (the vehicle package's manager): only the two statics that the
// showroom hands on to the driving scenes.
using UnityEngine;

namespace EVP
{
	public class VehicleManager : MonoBehaviour
	{
		public static int defaultVehicle;
		public static bool isTargetDerby;
	}
}
