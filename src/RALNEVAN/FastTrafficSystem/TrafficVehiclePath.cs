/*
 * Sets up one traffic path. At Start it sorts its child path points into normal and special lists
 * and registers each vehicle prefab with a pool list that is static and shared by all paths. It
 * then attaches a TrafficPathSpline built from the normal points. The spline later calls
 * GetFreeGenericTrafficVehiclePool, which shuffles the shared pool list and returns the first free
 * vehicle a pool hands over. Destroying any path clears the shared pool list and resets the
 * counter for every path.
 */
using UnityEngine;
using System.Collections.Generic;
namespace RALNEVAN.FastTrafficSystem
{
	public class TrafficVehiclePath: MonoBehaviour {

		private static int PATH_INDEX = 0;
		public bool bidirectional = false;
		private TrafficPathSpline TrafficPathSpline;
		public int pathVehicledensity = 4;

	    public List <GenericTrafficVehicle> TrafficVehiclePrefabList = new List < GenericTrafficVehicle> ();
		/// <summary>
		/// Static, so one list serves every path, with one pool per distinct prefab.
		/// </summary>
		private static List <GenericTrafficVehiclePool> GenericTrafficVehiclePoolList = new List <GenericTrafficVehiclePool> (); 

		private List <TrafficVehiclePathPoint> NormalTrafficVehiclePathPointList = new List <TrafficVehiclePathPoint> ();
		private List <TrafficVehiclePathPoint> SpecialTrafficVehiclePathPointList = new List <TrafficVehiclePathPoint> ();

		// Use this for initialization
		void Start () {
			PATH_INDEX++;
			if(TrafficVehiclePrefabList.Count <= 0){
				Debug.Log("WARNING: There are no traffic vehicle prefabs in this path");
			}
			foreach (Transform child in transform) {
				if(child.GetComponent <TrafficVehiclePathPoint>()){
					if(child.GetComponent <TrafficVehiclePathPoint>().type == TrafficVehiclePathPoint.cType.normal){
						NormalTrafficVehiclePathPointList.Add( child.GetComponent <TrafficVehiclePathPoint>());
					}else if(child.GetComponent <TrafficVehiclePathPoint>().type == TrafficVehiclePathPoint.cType.special){
						SpecialTrafficVehiclePathPointList.Add( child.GetComponent <TrafficVehiclePathPoint>());
					}
					// Every point, normal or special, is linked back to this path.
					child.GetComponent <TrafficVehiclePathPoint>().linkedPath = this;
				}else{
					Debug.Log("WARNING: " + child.name + " is not a TrafficVehiclePathPoint but it's inside a TrafficVehiclePath " + this.name);
				}
			}

			if(TrafficVehiclePrefabList.Count > 0){
				for (int i = 0; i < TrafficVehiclePrefabList.Count; i++) {
					if(TrafficVehiclePrefabList[i]){
						bool poolFound = false;
						for (int j = 0; j < GenericTrafficVehiclePoolList.Count; j++) {
							// A prefab that another path already pooled links this path to that
							// pool, so no second pool is made for it. Null prefab entries are
							// skipped.
							if(GenericTrafficVehiclePoolList[j].basePrefab.Equals(TrafficVehiclePrefabList[i])){
								poolFound = true;
								GenericTrafficVehiclePoolList[j].AddLinkedTrafficVehiclePath(this);
								break;
							}
						}
						if(!poolFound){
							GenericTrafficVehiclePool aux = new GenericTrafficVehiclePool(TrafficVehiclePrefabList[i]);
							aux.AddLinkedTrafficVehiclePath(this);
							GenericTrafficVehiclePoolList.Add(aux);
						}
					}
				}
			}else{
				Debug.Log("WARNING: There are no traffic vehicle prefab list for this TrafficVehiclePath " + this.name);
			}


			TrafficPathSpline = this.gameObject.AddComponent<TrafficPathSpline>();
			// Normal points are used in child order; the return value is not acted on.
			if(TrafficPathSpline.Create(this,pathVehicledensity, NormalTrafficVehiclePathPointList)){

			}

		}

		void OnDestroy() {
			PATH_INDEX = 0;
			GenericTrafficVehiclePoolList.Clear ();
		}

		public static List<GenericTrafficVehiclePool> ShuffleGenericTrafficVehiclePoolList(List <GenericTrafficVehiclePool> aList)
		{
			System.Random _random = new System.Random ();

			GenericTrafficVehiclePool myGO;

			int listCount = aList.Count;
			for (int i = 0; i < listCount; i++) {
				// This is a Fisher-Yates shuffle that picks from i..listCount-1. With 3 pools and
				// i = 1, NextDouble 0.7 gives 1 + (int)1.4 = 2. The list is shuffled in place and
				// the same list is returned.
				int randomIndex = i + (int)(_random.NextDouble() * (listCount - i));
				myGO = aList[randomIndex];
				aList[randomIndex] = aList[i];
				aList[i] = myGO;
			}

			return aList;
		}

		public GenericTrafficVehicle GetFreeGenericTrafficVehiclePool(){
			

			// Shuffling spreads requests over the pools, so vehicle types vary. It reorders the
			// shared list for all paths.
			GenericTrafficVehiclePoolList = ShuffleGenericTrafficVehiclePoolList (GenericTrafficVehiclePoolList);//RANDOMIZE

			for (int i = 0; i < GenericTrafficVehiclePoolList.Count; i++) {
				GenericTrafficVehicle aux = GenericTrafficVehiclePoolList[i].GetFreeGenericTrafficVehiclePool(this);
				if(aux){
					return aux;
				}
			}

			// Returns null when no pool has a free vehicle for this path.
			return null;
		}
	    // Update is called once per frame
		void Update () {
			
		}

	}



}
