/*
 * A point on a traffic path that holds weighted links to following points. Awake gathers the
 * normal link and any non-null special links into one list, sums their probability values and
 * hides any renderer on the point. Start registers the point with the TrafficVehicleHandler
 * singleton. GetRandomPathPoint then picks a link with a chance in proportion to its probability.
 */
using UnityEngine;
using System.Collections.Generic;
using RALNEVAN.Generic;
namespace RALNEVAN.FastTrafficSystem
{
	public class TrafficVehiclePathPoint : GenericPathPoint {


	    public int index;
	    public enum cType {normal, special};
	    public cType type;

	    public TrafficVehiclePathPoint LinkedNormalPathPoint;
		public TrafficVehiclePathPoint LinkedNormalPathPointReverse;


	    public List <TrafficVehiclePathPoint> LinkedSpecialTrafficVehiclePathPointList = new List <TrafficVehiclePathPoint>();

	    public int probability = 100;
        /// <summary>
        /// Summed once in Awake, so later changes to a linked point's probability are not
        /// reflected.
        /// </summary>
        private int totalProbability = 0;

		/// <summary>
		/// The normal link comes first, followed by the specials in their list order.
		/// </summary>
		private List <TrafficVehiclePathPoint> LinkedTotalTrafficVehiclePathPointList = new List <TrafficVehiclePathPoint>();


		public int trafficVehicleNumberPerPoint = 1;

		private bool isEmpty = true;
		public TrafficVehiclePath linkedPath; 

		public bool debug = false;

		public GenericTrafficVehicle linkedGenericTrafficVehicle;
	    // Use this for initialization


	    void Awake () {
				
			if(LinkedNormalPathPoint != null){
		    	LinkedTotalTrafficVehiclePathPointList.Add (LinkedNormalPathPoint);	
			}
			for (int i = 0; i < LinkedSpecialTrafficVehiclePathPointList.Count; i++) {
				if(LinkedSpecialTrafficVehiclePathPointList[i]){
		    		LinkedTotalTrafficVehiclePathPointList.Add (LinkedSpecialTrafficVehiclePathPointList[i]);	
				}
			}
	
			for (int i = 0; i < LinkedTotalTrafficVehiclePathPointList.Count; i++) {
				totalProbability += LinkedTotalTrafficVehiclePathPointList [i].probability;
			}

			if (gameObject.GetComponent<Renderer> ()!= null) {
				gameObject.GetComponent<Renderer> ().enabled = false;
			}
	
	    }

		void Start () {

			if (TrafficVehicleHandler.Singleton != null) {
				TrafficVehicleHandler.Singleton.TrafficVehiclePathPointList.Add(this);
			} else {
				Debug.Log("Warning: There is no TrafficVehicleHandler in the scene!");
			}

		}

		public bool IsEmpty {
			get {
					return isEmpty;
				}
			set {
					isEmpty = value;
				}
		}

	    // Update is called once per frame
		void Update () {

			if(debug){
			}

		}



		public TrafficVehiclePathPoint GetRandomPathPoint (){
			if (LinkedTotalTrafficVehiclePathPointList.Count > 0){
				// The int overload excludes its upper bound, so val runs from 0 to
				// totalProbability-1. With normal 100 and one special 50, the total is 150; val
				// 0–99 picks the normal link and 100–149 picks the special. If no running sum
				// exceeds val, as when all probabilities are zero, idx stays 0 and the first link
				// is returned.
				int val = Random.Range (0, totalProbability);
				int count = 0;
				int idx   = 0;
				for (int i = 0; i < LinkedTotalTrafficVehiclePathPointList.Count; i++) {
					count += LinkedTotalTrafficVehiclePathPointList [i].probability;
					if (val < count) {
						idx = i;
						break;
					}
				}
				return LinkedTotalTrafficVehiclePathPointList [idx];
			}
			// Returns null when the point has no links.
			return null;

		}




	}
}
