/*
 * Spins its object every frame by rotationVector degrees per second, scaled by frame time.
 */
using UnityEngine;

namespace RALNEVAN.LowPolyCarPack {
	public class Rotator : MonoBehaviour {

		public Vector3 rotationVector = Vector3.zero;

		void Update () {
			transform.Rotate (rotationVector * Time.deltaTime);
		}
	}
}
