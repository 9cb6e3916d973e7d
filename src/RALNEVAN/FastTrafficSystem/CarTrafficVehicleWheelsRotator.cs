/*
 * Spins a wheel mesh while its parent traffic vehicle is moving along the spline; front wheels
 * (forward) are also turned by the vehicle's moveDirection.y.
 */
using UnityEngine;

namespace RALNEVAN.FastTrafficSystem
{
	public class CarTrafficVehicleWheelsRotator : MonoBehaviour
	{
		public bool forward = false;

		private GenericTrafficVehicle actualGenericTrafficVehicle = null;
		private Quaternion baseLocalRotation = Quaternion.identity;

		float rotationX = 0;



		void Start()
		{
			actualGenericTrafficVehicle = BasicFunctions.GetParentTrafficGenericVehicle(transform);
			baseLocalRotation = transform.localRotation;
		}



		void Update()
		{
			if (actualGenericTrafficVehicle.CanBeMovedBySpline &&
				actualGenericTrafficVehicle.GetSplineMovementAllowed())
			{
				// 900 degrees per second, wrapped below 360. At 60 fps that is 15 degrees per
				// frame, or two and a half turns a second.
				rotationX += 900 * Time.deltaTime;
				if(rotationX >= 360)
				{
					rotationX = rotationX - 360;
				}

				float y = 0;
				if(forward && actualGenericTrafficVehicle.moveDirection != Vector3.zero)
				{
					y = actualGenericTrafficVehicle.moveDirection.y;
				}


				// Resetting to the rest rotation each frame keeps the two angles from adding up
				// over time.
				transform.localRotation = baseLocalRotation;
				transform.Rotate(new Vector3(-rotationX, y, 0));
			}
		}
	}
}
