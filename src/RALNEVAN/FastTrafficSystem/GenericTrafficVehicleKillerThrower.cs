/*
 * On each release of ShootButton, throws the next of four pooled heavy spheres aimed at whatever
 * is under the screen centre. Each sphere carries a GenericTrafficVehicleKiller with 25 damage.
 * The spheres are created inactive at Start and reused round-robin, so the fifth shot takes back
 * the first sphere wherever it is.
 */
using UnityEngine;
using System.Collections.Generic;
using RALNEVAN.Basics;
using RALNEVAN.SpecialInput;

namespace RALNEVAN.FastTrafficSystem
{
	public class GenericTrafficVehicleKillerThrower : GenericObject
	{
		private List<GameObject> objetctsToThrowList = new List<GameObject>();
		private int actualIndex = 0;



		void Start()
		{
			for(int i = 0; i < 4; i++)
			{
				GameObject actual = GameObject.CreatePrimitive(PrimitiveType.Sphere);
				actual.AddComponent<Rigidbody>();
				actual.GetComponent<Rigidbody>().mass = 100;
				actual.AddComponent<GenericTrafficVehicleKiller>().damage = 25;
				actual.SetActive(false);

				objetctsToThrowList.Add(actual);
			}
		}



		void Update()
		{
			// RealCamera, when set, wins over Camera.main; with neither camera, nothing is thrown.
			Camera actualCamera = Camera.main;
			if(RALNEVAN.Basics.WeAreTheMainCamera.RealCamera)
			{
				actualCamera = RALNEVAN.Basics.WeAreTheMainCamera.RealCamera;
			}

			if(!actualCamera)
			{
				return;
			}


			if(RALNEVANCrossPlatformInputManager.GetButtonUp("ShootButton"))
			{
				Vector3 direction = transform.forward;

				Ray ray = actualCamera.ScreenPointToRay(new Vector2(0.5f * Screen.width, 0.5f * Screen.height));
				RaycastHit hit;
				if (Physics.Raycast(ray, out hit))
				{
					// The shot aims at the hit point only within 400 units; beyond that, or with
					// no hit, it falls back to the thrower's forward direction.
					if(Vector3.Distance(transform.position, hit.point) < 400)
					{
						direction = (hit.point - transform.position).normalized;
					}
				}

				
				//Throw Object
				GameObject go = objetctsToThrowList[actualIndex];
				go.SetActive(true);
				go.transform.position = transform.position + 0.2f * transform.forward;
				// Clearing spin and setting velocity resets a reused sphere's motion; it leaves at
				// 40 units per second along the direction.
				go.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
				go.GetComponent<Rigidbody>().velocity = 40 * direction;

				actualIndex++;
				if(actualIndex >= objetctsToThrowList.Count)
				{
					actualIndex = 0;
				}
			}
		}
	}	
}
