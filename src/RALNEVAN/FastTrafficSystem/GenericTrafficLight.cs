/*
 * Concrete light type that traffic vehicles look for with GetComponent to decide whether to stop.
 */
namespace RALNEVAN.FastTrafficSystem
{
	public class GenericTrafficLight : RALNEVAN.Generic.GenericTrafficLightBase
	{
		public GenericTrafficLight()
		{

		}
	}
}
