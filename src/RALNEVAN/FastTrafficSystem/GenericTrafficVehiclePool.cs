/*
 * Pre-instantiates a fixed batch of copies of one vehicle prefab and hands them out to the paths
 * linked to it. Each pool gets its own container, named from the prefab and a static counter and
 * parented under the shared traffic container. The batch size is the handler's maxPool at
 * construction time. A vehicle counts as free while its GameObject is inactive and its
 * canBeEnabled flag is false.
 */
using UnityEngine;
using System.Collections.Generic;

namespace RALNEVAN.FastTrafficSystem
{
    public class GenericTrafficVehiclePool
    {
		/// <summary>
		/// Shared by all pools and bumped once per pool built from a non-null prefab, so two pools
		/// of the same prefab get distinct containers, e.g. Car_Pool_1 and Car_Pool_2.
		/// </summary>
		static private int GENERIC_TRAFFIC_VEHICLE_POOL_INDEX = 0;

		public GenericTrafficVehicle basePrefab = null;
        private List<GenericTrafficVehicle> GenericTrafficVehicleList = new List<GenericTrafficVehicle>();
		private List<TrafficVehiclePath> linkedTrafficVehiclePath = new List<TrafficVehiclePath>();



		public GenericTrafficVehiclePool(GenericTrafficVehicle bp)
        {
			if (bp)
			{
				GenericTrafficVehiclePool.GENERIC_TRAFFIC_VEHICLE_POOL_INDEX++;

				basePrefab = bp;

				Transform generalStaticContainer = BasicFunctions.CreateContainerIfNotExists(BasicDefines.TRAFFIC_VEHICLES_CONTAINER_NAME).transform;
				Transform specificStaticContainer = BasicFunctions.CreateContainerIfNotExists(basePrefab.gameObject.name + "_Pool_" + GenericTrafficVehiclePool.GENERIC_TRAFFIC_VEHICLE_POOL_INDEX).transform;
				specificStaticContainer.parent = generalStaticContainer;

				// Without a handler no copies are made, so this pool never hands out a vehicle.
				if(TrafficVehicleHandler.Singleton)
				{
					for (int i = 0; i < TrafficVehicleHandler.Singleton.maxPool; i++)
					{
						GenericTrafficVehicle actualGenericTrafficVehicle = GameObject.Instantiate(basePrefab);
						// Copies are numbered from 1: with the default maxPool of 9, a prefab
						// named Car gives Car_1 to Car_9.
						actualGenericTrafficVehicle.gameObject.name = bp.gameObject.name + "_" + (i + 1);
						actualGenericTrafficVehicle.transform.parent = specificStaticContainer;
			
						GenericTrafficVehicleList.Add(actualGenericTrafficVehicle);
					}
				}
				else
				{
					Debug.Log("Warning: There is no TrafficVehicleHandler in the scene!");
				}
			}
			else
			{
				Debug.Log("Warning: bp is null");
			}
        }



		public void AddLinkedTrafficVehiclePath(TrafficVehiclePath cpp)
		{
			// Duplicates are allowed; the lookup in GetFreeGenericTrafficVehiclePool only needs
			// one match.
			linkedTrafficVehiclePath.Add(cpp);
		}



		/// <summary>
		/// Returns the first inactive instance that no slot holds (canBeEnabled false), but only
		/// for a linked path. Returns null if the path is unlinked or no instance is free. The
		/// caller must mark the car canBeEnabled, or the same instance comes back next time.
		/// </summary>
		public GenericTrafficVehicle GetFreeGenericTrafficVehiclePool(TrafficVehiclePath cp)
		{
			bool ok = false;
			for (int i = 0; i < linkedTrafficVehiclePath.Count; i++)
			{
				if (linkedTrafficVehiclePath[i].Equals(cp))
				{
					ok = true;
					break;
				}
			}

			if (ok)
			{
				for (int i = 0; i < GenericTrafficVehicleList.Count; i++)
				{
					if (!GenericTrafficVehicleList[i].gameObject.activeSelf && !GenericTrafficVehicleList[i].canBeEnabled)
					{
						return GenericTrafficVehicleList[i];
					}
				}
			}

			return null;
		}
    }
}
