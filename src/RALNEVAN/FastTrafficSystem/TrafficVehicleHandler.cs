/*
 * Scene-wide coordinator reached through the static Singleton, which the last Awake assigns.
 * GenericObjects add themselves to genericObjectList. Each frame, HandlePerformance calls
 * HandleWorkingState on a slice of ten of them, spreading the cost across frames, except that the
 * very first pass covers the whole list.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using RALNEVAN.Basics;

namespace RALNEVAN.FastTrafficSystem
{
	public class TrafficVehicleHandler : MonoBehaviour
	{
		//Public
		public int maxPool = 9;
		public bool forceCarsWorkingDistance = true;

		public int carsWorkingDistance = 100;

		[HideInInspector] public List<GenericObject> genericObjectList = new List<GenericObject>();
		[HideInInspector] public List<TrafficVehiclePathPoint> TrafficVehiclePathPointList = new List<TrafficVehiclePathPoint>();



		//Singleton
		static public TrafficVehicleHandler Singleton = null;

		//Standard
		private int actualGenericObjectCounter = 0;
		private bool firstTime = true;

		private int jumpForGenericObjectCounter = 10;

		private bool showFirstTimeWarnings = true;
		private int workingDistance = 100000;



		void Awake()
		{
			TrafficVehicleHandler.Singleton = this;
		}



		public int WorkingDistance
		{
			get
			{
				// With forcing off, this returns the private 100000 rather than
				// carsWorkingDistance.
				return forceCarsWorkingDistance ? carsWorkingDistance : workingDistance;
			}
		}


		void HandlePerformance()
		{
			int begin = actualGenericObjectCounter * jumpForGenericObjectCounter;
			int end = (actualGenericObjectCounter + 1) * jumpForGenericObjectCounter;

			if (firstTime)
			{
				firstTime = false;

				begin = 0;
				end = genericObjectList.Count;
			}

			// Trace with 25 objects: frame 1 handles all 25 and the counter becomes 1. Later
			// frames handle 10-19, then 20-24, then wrap to 0 because 30 is at least 25, then 0-9.
			// An empty list keeps the counter at 0.
			for (int i = begin; i < Mathf.Min(end, genericObjectList.Count); i++)
			{
				genericObjectList[i].HandleWorkingState();
			}

			actualGenericObjectCounter++;
			if ( (actualGenericObjectCounter * jumpForGenericObjectCounter) >= genericObjectList.Count)
			{
				actualGenericObjectCounter = 0;
			}
		}



		void Update()
		{
			//We take the main camera that is available.
			Camera mainCamera = Camera.main;
			if(WeAreTheMainCamera.RealCamera)
			{
				mainCamera = WeAreTheMainCamera.RealCamera;
			}


			// Only the first frame without a camera returns early; later frames without a camera
			// still run the pass.
			if (!mainCamera && showFirstTimeWarnings)
			{
				showFirstTimeWarnings = false;
				Debug.Log("WARNING: There is no MainCamera defined or Camera in the scene with the MainCamera Tag");
				return;
			}


			HandlePerformance();


			UpdateExtended();
		}




		protected virtual void UpdateExtended()
		{

		}
	}
}
