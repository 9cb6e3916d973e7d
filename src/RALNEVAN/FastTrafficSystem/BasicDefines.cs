/*
 * Holds one shared constant, a scene object name for traffic vehicles.
 */
namespace RALNEVAN.FastTrafficSystem
{
	public static class BasicDefines
	{
		public const string TRAFFIC_VEHICLES_CONTAINER_NAME = "_TRAFFIC_VEHICLES";
	}
}
