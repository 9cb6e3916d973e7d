/*
 * Gives every ComplexTrafficLight beneath it the same timings and inversed flag, then starts them.
 * The values are pushed on the first Update rather than in Awake. A ComplexTrafficLightsZone sets
 * this group's timings in its own Awake, and Unity runs all Awake calls of loaded objects before
 * any Update, so those values are already in place.
 */
using UnityEngine;
using System.Collections.Generic;

namespace RALNEVAN.FastTrafficSystem
{
    public class ComplexTrafficLightsGroup : MonoBehaviour
	{
		public bool inversed = false;

        [HideInInspector]  public float timeInOrange;
		[HideInInspector]  public float timeInGreen = 13;
		[HideInInspector]  public float timeInRed = 13;

		private List<ComplexTrafficLight> ComplexTrafficLightList = new List<ComplexTrafficLight>();

		private bool firstTime = true;




		void Awake()
        { 
			foreach (ComplexTrafficLight actualComplexTrafficLight in gameObject.GetComponentsInChildren<ComplexTrafficLight>())
            {
                ComplexTrafficLightList.Add(actualComplexTrafficLight);
            }
        }



		void Update()
		{
			if(firstTime)
			{
				firstTime = false;

				for (int i = 0; i < ComplexTrafficLightList.Count; i++)
				{
					ComplexTrafficLightList[i].inversed = inversed;
					ComplexTrafficLightList[i].timeInOrange = timeInOrange;
					ComplexTrafficLightList[i].timeInGreen = timeInGreen;
					ComplexTrafficLightList[i].timeInRed = timeInRed;
					// SetInitialState runs only after all four fields are copied, so each light
					// starts from the group's values.
					ComplexTrafficLightList[i].SetInitialState();
				}
			}
		}
	}
}
