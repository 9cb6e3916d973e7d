/*
 * Base for traffic vehicles: it turns Unity messages into virtual Extended hooks for subclasses
 * and keeps the spline-pause counter. canotBeMovedBySplineCounter drops every frame, and
 * CanBeMovedBySpline is true once it reaches zero, so a subclass that sets it to a positive time
 * pauses the car for that long. Enabling a car clears the counter and the forced stop before the
 * subclass hook runs. Reaching the target path point swaps in a random next point.
 */
using UnityEngine;

namespace RALNEVAN.FastTrafficSystem
{
    public class GenericTrafficVehicle : GenericObject
    {
		public bool showDebug = false;
		[HideInInspector] public bool canBeEnabled = false;
		[HideInInspector] public TrafficVehiclePathPoint targetPathPoint = null;
		[HideInInspector] public Vector3 moveDirection = Vector3.zero;

		public float impostorMaxSpeed = 20;
		public float impostorAceleration = 1;
		public float impostorDeceleration = 4;
		public float timeBeforeContinueInTheSpline = 1;

		/// <summary>
		/// Starts at 1, but OnEnable zeroes it before the first Update, so an enabled car is free
		/// to move at once.
		/// </summary>
		protected float canotBeMovedBySplineCounter = 1;



		void Awake()
		{
			AwakeExtended();
		}



		public bool CanBeMovedBySpline
        {
            get
            {
				return canotBeMovedBySplineCounter <= 0;
            }
        }



		public virtual bool GetSplineMovementAllowed()
		{
			return !forceImpostorStoppedIfExists;
		}



        void OnDisable()
		{
			OnDisableExtended();
		}



		void OnEnable()
		{
			// The counter and forced stop are cleared before OnEnableExtended, so the subclass
			// hook sees a car ready to move.
			canotBeMovedBySplineCounter = 0;
			Resurrect();
			OnEnableExtended();
		}


		protected override bool CanBeEnabled()
		{
			// Read by GenericTrafficVehiclePool: a car with this false and an inactive GameObject
			// counts as free.
			return canBeEnabled;
		}



		void OnTriggerEnter(Collider col)
		{
			//If we hit the target, we set a new one
			if (targetPathPoint && col.gameObject.Equals(targetPathPoint.gameObject))
			{
				targetPathPoint = targetPathPoint.GetRandomPathPoint();
			}

			OnTriggerEnterExtended(col);
		}



		void OnCollisionEnter(Collision col)
		{
			if(col.collider.GetComponent<GenericTrafficVehicleKiller>())
			{
				// Killers always report a speed of 100; only the collider's position, forward
				// direction and damage vary.
				ReceiveHit(col.collider.transform.position,
					       col.collider.transform.forward,
					       col.collider.GetComponent<GenericTrafficVehicleKiller>().damage,
					       100);
			}

			OnCollisionEnterExtended(col);
		}



		public void ReceiveHit(Vector3 origin, Vector3 direction, float damage, float speed)
		{
			ReceiveHitExtended(origin, direction, damage, speed);
		}



		void OnTriggerStay(Collider col)
		{
			OnTriggerStayExtended(col);
		}



		void Update()
		{
			canotBeMovedBySplineCounter -= Time.deltaTime;

			UpdateExtended();
		}



		protected override void Resurrect()
		{
			forceImpostorStoppedIfExists = false;
			ResurrectExtended();
		}



		protected virtual void AwakeExtended()
		{

		}



		protected virtual void OnEnableExtended()
		{

		}



		protected virtual void OnDisableExtended()
		{

		}



		protected virtual void UpdateExtended()
		{

		}



		protected virtual void OnTriggerEnterExtended(Collider col)
		{

		}



		protected virtual void OnTriggerStayExtended(Collider col)
		{

		}



		protected virtual void OnCollisionEnterExtended(Collision col)
		{

		}



		protected virtual void ResurrectExtended()
		{

		}


		protected virtual void ReceiveHitExtended(Vector3 origin, Vector3 direction, float damage, float speed)
		{

		}


        protected virtual bool GetSpecialNoMovementState()
        {
			return false;
        }


		public virtual void MakeItReal(string zone)
		{

		}
	}
}
