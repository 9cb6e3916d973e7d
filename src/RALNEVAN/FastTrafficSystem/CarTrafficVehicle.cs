/*
 * Drives a pooled traffic car that has two child forms: a light 'Impostor' moved along a spline,
 * and a full 'Real' car run by a CarController. Awake finds both children and the impostor's
 * CarBody, hides Real, and gives every direct child of Impostor a collision handler and a
 * kinematic Rigidbody. While a trigger overlaps it, the impostor either pauses its spline movement
 * for timeBeforeContinueInTheSpline seconds or calls MakeItReal. MakeItReal swaps to Real when the
 * base allows it, and otherwise leaves a stopped impostor whose CarBody is a non-kinematic body.
 * OnEnable puts a reused car back into impostor form.
 */
using UnityEngine;
using RALNEVAN.OneClickCarCreator;
using System;

namespace RALNEVAN.FastTrafficSystem
{
	public class CarTrafficVehicle : GenericTrafficVehicle
	{
		private CarController carController = null;

		private GameObject Real = null;
		private GameObject Impostor = null;
		private Transform ImpostorCarBody = null;

		/// <summary>
		/// Grace period in seconds during which OnTriggerStayExtended ignores everything.
		/// UpdateExtended counts it down and nothing here resets it, so it covers only the first
		/// two seconds of updates of each instance, not each reuse.
		/// </summary>
		private float firstDetectionTime = 2f;



		public CarTrafficVehicle()
		{
		}



		protected override void AwakeExtended()
		{
			Real = BasicFunctions.GetTransformInChildsByName(transform, "Real").gameObject;
			Impostor = BasicFunctions.GetTransformInChildsByName(transform, "Impostor").gameObject;
			ImpostorCarBody = BasicFunctions.GetTransformInChildsByName(Impostor.transform, "CarBody");

			Real.SetActive(false);

			carController = Real.gameObject.GetComponent<CarController>();
			carController.enabled = false;

			// Only direct children of Impostor get the handler and the kinematic Rigidbody; deeper
			// colliders are left as they are.
			foreach(Transform child in Impostor.transform)
			{
				child.gameObject.AddComponent<GenericTrafficVehicleImpostorCollisionHandler>();

				if(!child.gameObject.GetComponent<Rigidbody>())
				{
					child.gameObject.AddComponent<Rigidbody>();
				}
				child.gameObject.GetComponent<Rigidbody>().isKinematic = true;
			}
		}



		public bool GetRealActive()
		{
			if(!Real)
			{
				return false;
			}


			return Real.gameObject.activeSelf;
		}



		public override void MakeItReal(string zone)
		{
			if(makeItRealAllowed)
			{
				Real.SetActive(true);
				Impostor.SetActive(false);
			}
			else
			{
				// When the swap is refused, the impostor is forced to stop and its root collider
				// becomes a trigger, while CarBody turns into a solid, non-kinematic 4 kg body
				// that physics can push.
				Real.SetActive(false);

				forceImpostorStoppedIfExists = true;
				Impostor.gameObject.GetComponent<Rigidbody>().isKinematic = true;
				Impostor.GetComponent<BoxCollider>().isTrigger = true;

                ImpostorCarBody.GetComponent<Collider>().isTrigger = false;
                ImpostorCarBody.GetComponent<Rigidbody>().isKinematic = false;
				ImpostorCarBody.GetComponent<Rigidbody>().mass = 4f;
			}
		}



		protected override void OnDisableExtended()
		{

		}



		/// <summary>
		/// Undoes MakeItReal on the Impostor root and makes CarBody kinematic again, so a car reused
		/// from the pool starts as an impostor again.
		/// </summary>
		protected override void OnEnableExtended()
		{
			Real.SetActive(false);
			Impostor.SetActive(true);

			Impostor.gameObject.GetComponent<Rigidbody>().isKinematic = true;
			Impostor.GetComponent<BoxCollider>().isTrigger = true;
			ImpostorCarBody.GetComponent<Rigidbody>().isKinematic = true;

			carController.enabled = false;
		}


		public override bool GetSplineMovementAllowed()
		{
			if (!Impostor)
			{
				return false;
			}


			return Impostor.gameObject.activeSelf && !forceImpostorStoppedIfExists;
		}


		protected override void ResurrectExtended()
		{

		}



		protected override void OnCollisionEnterExtended(Collision col)
		{

		}



		protected override void OnTriggerStayExtended(Collider col)
		{
			if (firstDetectionTime > 0)
			{
				return;
			}


			// Each blocking case sets the counter to timeBeforeContinueInTheSpline. This runs on
			// every physics step while the overlap lasts, so with the default of 1 the car resumes
			// one second after the other collider leaves.
			if (col.GetComponent<CarTrafficVehicle>() && !gameObject.Equals(col.gameObject))
			{
				canotBeMovedBySplineCounter = timeBeforeContinueInTheSpline;
				return;
			}

			// An impostor whose CarController is this car's own is skipped, so a car's own parts
			// never stop it.
			if (col.GetComponent<GenericTrafficVehicleImpostor>() && !col.GetComponent<GenericTrafficVehicleImpostor>().CarController.Equals(carController))
			{
				canotBeMovedBySplineCounter = timeBeforeContinueInTheSpline;
				return;
			}

			if(col.GetComponent<RALNEVAN.Generic.GenericObstacleBase>())
			{
				canotBeMovedBySplineCounter = timeBeforeContinueInTheSpline;
				return;
			}


			if (col.GetComponent<RALNEVAN.Characters.FirstPerson.RALNEVANFirstPersonController>())
			{
				MakeItReal("CarTrafficVehicle -> OnTriggerStayExtended A");
				return;
			}


			if (col.GetComponent<CarController>())
			{
				MakeItReal("CarTrafficVehicle -> OnTriggerStayExtended B");
				return;
			}


			if (col.GetComponent<GenericTrafficLight>())
			{
				if (col.GetComponent<GenericTrafficLight>().GetRed())
				{
					canotBeMovedBySplineCounter = timeBeforeContinueInTheSpline;
				}
				// A green light also returns here, so the later checks never see a traffic light
				// collider.
				return;
			}


			if(col.GetComponent<NonStopZone>())
			{
				return;
			}


			if(col.GetComponent<ScaryZone>())
			{
				return;
			}


			// Fallback for any other collider: if one of its parents has a CarController other
			// than this car's, the car turns real.
			CarController colCarController = RALNEVAN.OneClickCarCreator.BasicFunctions.GetParentCarController(col.transform);
			if (colCarController && !colCarController.Equals(carController))
			{
				MakeItReal("CarTrafficVehicle -> OnTriggerStayExtended C");
				return;
			}
		}



		protected override void UpdateExtended()
		{
			firstDetectionTime -= Time.deltaTime;
		}


		protected override void ReceiveHitExtended(Vector3 origin, Vector3 direction, float damage, float speed)
		{

		}
	}
}
