/*
 * Sets every child ComplexTrafficLightsGroup's green and red time to synchronizationTime and
 * passes on timeInOrange, so all groups in the zone share the same phase durations.
 */
using UnityEngine;
using System.Collections.Generic;

namespace RALNEVAN.FastTrafficSystem
{
    public class ComplexTrafficLightsZone : MonoBehaviour
	{
        public float timeInOrange;
		public float synchronizationTime = 13;

		private List<ComplexTrafficLightsGroup> TrafficLightsGroupList = new List<ComplexTrafficLightsGroup>();



		void Awake()
        { 	
			foreach (ComplexTrafficLightsGroup groupScript in gameObject.GetComponentsInChildren<ComplexTrafficLightsGroup>())
			{
				groupScript.timeInGreen = synchronizationTime;
				groupScript.timeInRed = synchronizationTime;
				groupScript.timeInOrange = timeInOrange;

				TrafficLightsGroupList.Add(groupScript);
			}
        }
	}
}
