/*
 * Registers each object with the scene's TrafficVehicleHandler on Start, so the handler's
 * round-robin pass reaches it. It also picks the distance used by the base class's working-state
 * checks.
 */
using UnityEngine;

namespace RALNEVAN.FastTrafficSystem
{
	public class GenericObject : RALNEVAN.Generic.GenericObjectBase
	{
		public GenericObject()
		{
		}



		protected override void StartExtended()
		{
			if (TrafficVehicleHandler.Singleton)
			{
				TrafficVehicleHandler.Singleton.genericObjectList.Add(this);
			}
			else
			{
				Debug.Log("Warning: There is no TrafficVehicleHandler in the scene!");
			}
		}


		protected override float GetWorkingDistance()
		{
			// A one-shot override: the flag is cleared here, so only the next call gets the 999999
			// distance.
			if (temporalInfiniteWorkingDistance)
			{
				temporalInfiniteWorkingDistance = false;
				return 999999;
			}
		
			// A manualWorkingDistance of 0 falls back to the handler's value, and forcing in the
			// handler overrides any manual value. For example, manual 50 with forcing on gives
			// carsWorkingDistance, which is 100 by default.
			if ((TrafficVehicleHandler.Singleton && TrafficVehicleHandler.Singleton.forceCarsWorkingDistance) ||
			    manualWorkingDistance == 0)
			{
				return TrafficVehicleHandler.Singleton.carsWorkingDistance;
			}
			else
			{
				return manualWorkingDistance;
			}
		}
	}
}
