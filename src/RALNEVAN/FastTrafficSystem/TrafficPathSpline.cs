/*
 * Moves a fixed set of evenly spaced slots around a closed spline built from a path's normal
 * points, and places pooled traffic vehicles on the slots near the camera. Create must run first.
 * It builds the spline, adds one entry per slot to each parallel list and makes a hidden marker
 * cube for each slot. Each LateUpdate claims a vehicle from the linked path for any empty slot
 * within the handler's working distance, and releases it beyond that distance. It then advances
 * each occupied slot's arc length at a speed that ramps between zero and the vehicle's maximum.
 */
using UnityEngine;
using System.Collections.Generic;
using RALNEVAN.Basics;
namespace RALNEVAN.FastTrafficSystem
{
	public class TrafficPathSpline : MonoBehaviour {

		private RALNEVAN.OneClickCarCreator.GenericSplineFunction movementSpline;
		private TrafficVehiclePath linkedPath;

		private bool debugEnabled = false;

		/// <summary>
		/// These are parallel per-slot lists. Index i in lengthList, speedList,
		/// speedListMultiplier, positionList, positionListDebug and linkedGenericTrafficVehicleList
		/// all describe the same slot, so they must grow together, as they do in Create.
		/// </summary>
		private List <float> lengthList = new List<float> ();
		private List <float> speedList = new List<float> ();
		/// <summary>
		/// Ramp factor, clamped to 0..1, that scales the vehicle's maximum speed.
		/// </summary>
		private List <float> speedListMultiplier = new List<float> ();
		private List <Vector3> positionList = new List<Vector3> ();

		private List <GenericTrafficVehicle> linkedGenericTrafficVehicleList = new List<GenericTrafficVehicle> ();


		private List<Transform> positionListDebug = new List<Transform>();


		// Use this for initialization
		void Start () {

			linkedPath = gameObject.GetComponent<TrafficVehiclePath> ();

		}

		public bool Create (TrafficVehiclePath path, float pathVehicledensity, List <TrafficVehiclePathPoint> NormalTrafficVehiclePathPointList){

			movementSpline = new RALNEVAN.OneClickCarCreator.GenericSplineFunction(4000);

			for (int i = 0; i < NormalTrafficVehiclePathPointList.Count; i++) {
				movementSpline.AddPoint(NormalTrafficVehiclePathPointList[i].transform.position, false);
			}
			// The first point is appended again so the curve returns to its start; this is the
			// only call that passes true. An empty point list throws at this index.
			movementSpline.AddPoint(NormalTrafficVehiclePathPointList[0].transform.position, true);

			// Spacing between slots. For example, TotalLength 200 with density 4 gives 50, so the
			// slots start at 0, 50, 100 and 150.
			float incrementalLength = movementSpline.TotalLength/pathVehicledensity;


			GameObject mContainerDebug = BasicFunctions.CreateContainerIfNotExists ("_DEBUG");
		
			GameObject mContainerDebugHijo = BasicFunctions.CreateContainerIfNotExists (path.gameObject.name + "_debug");
			mContainerDebugHijo.transform.parent = mContainerDebug.transform;

			for(int i = 0; i < pathVehicledensity; i++){
				float length = incrementalLength*i;

				GameObject debugCube = GameObject.CreatePrimitive (PrimitiveType.Cube);
				// The collider is removed so the marker takes no part in physics.
				DestroyImmediate (debugCube.GetComponent<Collider>());
				debugCube.transform.localScale = new Vector3(1f,1f,2f);

				debugCube.GetComponent<Renderer>().material.color = Color.black;
				// Markers stay invisible unless debugEnabled is set, but they still carry each
				// slot's position and rotation.
				debugCube.GetComponent<Renderer>().enabled = debugEnabled;

				debugCube.name = path.gameObject.name + "_pathVehicledensity_" + (i+1);
				debugCube.transform.parent = mContainerDebugHijo.transform;

				debugCube.transform.position = movementSpline.GetPoint(length);

				positionListDebug.Add (debugCube.transform);
				lengthList.Add (length);
				speedList.Add (0f);
				speedListMultiplier.Add (0f);

				positionList.Add (movementSpline.GetPoint(length));

				// The slot starts with no vehicle; LateUpdate fills it.
				linkedGenericTrafficVehicleList.Add (null);

			}



			return true;
		}

		public void LateUpdate() {
			// WeAreTheMainCamera.RealCamera is used over Camera.main when set; with neither,
			// nothing moves this frame.
			Camera someCamera = Camera.main;
			if (WeAreTheMainCamera.RealCamera) {
				someCamera = WeAreTheMainCamera.RealCamera;
			}
			if (!someCamera) {
				return;
			}

			for (int i = 0; i < positionList.Count; i++) {

				float distanceCarCamera = Vector3.Distance(someCamera.transform.position,positionList[i]);

				// Distance is measured from the slot's position, not from the vehicle.
				if(distanceCarCamera < TrafficVehicleHandler.Singleton.WorkingDistance){ 
					if(!linkedGenericTrafficVehicleList[i]){
						// The path may return null when no pool has a free vehicle; the slot then
						// stays empty and retries next frame.
						GenericTrafficVehicle aux = linkedPath.GetFreeGenericTrafficVehiclePool();
						if(aux){
							aux.gameObject.SetActive(true);
							aux.canBeEnabled = true;
							linkedGenericTrafficVehicleList[i] = aux;
						}
					}
				}else{
					if(linkedGenericTrafficVehicleList[i])	{
						// Vehicles flagged outofPathVehicle stay linked even beyond the working
						// distance.
						if(!linkedGenericTrafficVehicleList[i].outofPathVehicle){
							linkedGenericTrafficVehicleList[i].gameObject.SetActive(false);
							linkedGenericTrafficVehicleList[i].canBeEnabled = false;
							linkedGenericTrafficVehicleList[i] = null;
						}
					}
				}
				if(linkedGenericTrafficVehicleList[i]){
					if(linkedGenericTrafficVehicleList[i].GetSplineMovementAllowed()){
						if(linkedGenericTrafficVehicleList[i].CanBeMovedBySpline){
							// The vehicle accelerates while it allows spline motion and brakes
							// otherwise. The clamp keeps the speed between 0 and 50 times
							// impostorMaxSpeed.
							speedListMultiplier[i] += linkedGenericTrafficVehicleList[i].impostorAceleration*Time.deltaTime;
						}else{
							speedListMultiplier[i] -= linkedGenericTrafficVehicleList[i].impostorDeceleration*Time.deltaTime;
						}
						speedListMultiplier[i] = Mathf.Clamp(speedListMultiplier[i],0f,1f);
						// Example: impostorMaxSpeed 0.5 and multiplier 0.4 give 50 * 0.5 * 0.4 =
						// 10 units per second.
						speedList[i] = 50f*linkedGenericTrafficVehicleList[i].impostorMaxSpeed*speedListMultiplier[i];
						lengthList[i] += speedList[i] *Time.deltaTime;


						// Wraps around the closed loop, so with TotalLength 200 a length of 203
						// becomes 3. Only one lap is subtracted per frame.
						if(lengthList[i] >= movementSpline.TotalLength){
							lengthList[i] = lengthList[i] - movementSpline.TotalLength;
						}
						positionList [i] = movementSpline.GetPoint (lengthList[i]);
						// Taken before the marker moves, so this is the step made this frame. It
						// is zero when the slot did not move, and then the orientation is kept.
						Vector3 direction = (positionList[i] - positionListDebug[i].transform.position).normalized;
						positionListDebug [i].transform.position = positionList [i];
						if(direction != Vector3.zero){
							positionListDebug [i].transform.forward = direction;
							linkedGenericTrafficVehicleList[i].moveDirection = direction;
						}

						// The vehicle sits 1.5 units below the marker and copies its rotation.
						linkedGenericTrafficVehicleList[i].transform.position = positionListDebug[i].transform.position - 1.5f*Vector3.up;
						linkedGenericTrafficVehicleList[i].transform.rotation = positionListDebug[i].transform.rotation;
					}
				}
			}

		}

	}
}
