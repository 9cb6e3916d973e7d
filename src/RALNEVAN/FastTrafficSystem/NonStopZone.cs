/*
 * Trigger zone type that traffic impostors pass through without stopping; it registers as a
 * GenericObject on Awake.
 */
using UnityEngine;

namespace RALNEVAN.FastTrafficSystem
{
	public class NonStopZone : RALNEVAN.Generic.GenericNonStopZone
	{
		public NonStopZone()
		{

		}

        void Awake()
        {
            gameObject.AddComponent<GenericObject>();
        }
    }
}
