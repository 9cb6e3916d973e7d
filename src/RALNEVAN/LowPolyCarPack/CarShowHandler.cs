/*
 * Showcase viewer that shows one vehicle at a time. Start collects the children of three
 * containers into one list, gives each vehicle's four named wheels a spinning Rotator, and shows
 * only the first vehicle. After that, every frame the A/D keys or the GoToLeft/GoToRight flags
 * step the index, wrapping at both ends, and only the vehicle at that index stays active.
 */
using UnityEngine;
using System.Collections.Generic;
namespace RALNEVAN.LowPolyCarPack {
	public class CarShowHandler : MonoBehaviour {

		public Transform Vehicle_4x4_Container;
		public Transform Vehicle_Car_Container;
		public Transform Vehicle_Van_Container;
		private List<Transform> VehicleList = new List <Transform>();


		private int actualVehicleIndex = 0;

		private bool toLeft = false;
		private bool toRight = false;
		// Use this for initialization
		void Start () {
			foreach (Transform child in Vehicle_4x4_Container) {
				VehicleList.Add(child);		
			}

			foreach (Transform child in Vehicle_Car_Container) {
				VehicleList.Add(child);		
			}
			foreach (Transform child in Vehicle_Van_Container) {
				VehicleList.Add(child);		
			}


			for (int i = 0; i < VehicleList.Count; i++) { 
				AddRotatorToWheelByName(VehicleList[i].transform,"Wheel_back_L");
				AddRotatorToWheelByName(VehicleList[i].transform,"Wheel_back_R");
				AddRotatorToWheelByName(VehicleList[i].transform,"Wheel_front_L");
				AddRotatorToWheelByName(VehicleList[i].transform,"Wheel_front_R");
			}

			HandleAll (9999f);
		}

		public void GoToLeft () {
			toLeft = true;
		}
		public void GoToRight () {
			toRight = true;
		}

		private void AddRotatorToWheelByName (Transform vehicleTransform, string name) {
			Transform _wheel = GetTransformInChildsByName (vehicleTransform, name);
			if (_wheel) {
				_wheel.gameObject.AddComponent<Rotator> ();
				// Spins the wheel at -2000 degrees per second about its local X axis.
				_wheel.gameObject.GetComponent<Rotator> ().rotationVector = new Vector3 (-2000, 0, 0);
			}
		}

		/// <summary>
		/// Depth-first search that tests the given transform itself first. It returns the first
		/// match, or null if none is found.
		/// </summary>
		public static Transform GetTransformInChildsByName (Transform mainTransform, string name) {
			if (mainTransform.name == name) {
				return mainTransform;
			}

			foreach (Transform transform in mainTransform) {
				Transform aux = GetTransformInChildsByName (transform, name);
				if (aux != null) {
					return aux;
				}
			}

			return null;
		}

		private void HandleAll (float cameraSpeed) {
			if ((Input.GetKeyDown (KeyCode.A) || toLeft)) {
				actualVehicleIndex--;
			} 
			if ((Input.GetKeyDown (KeyCode.D) || toRight)) {
				actualVehicleIndex++;
			}
			// The flags are cleared on every call, so one button press moves exactly one step.
			toLeft = false;
			toRight = false;


			// Wraps at both ends: -1 goes to the last index and Count goes to 0.
			if (actualVehicleIndex < 0) {
				actualVehicleIndex = VehicleList.Count - 1;
			}
			if (actualVehicleIndex > VehicleList.Count - 1) {
				actualVehicleIndex = 0;
			}


			for (int i = 0; i < VehicleList.Count; i++) {
				VehicleList [i].gameObject.SetActive (i == actualVehicleIndex);
			}
		}
	 

		void Update () {
			HandleAll(4f);
		}
	}
}
