using UnityEngine;
using RALNEVAN.Basics;

namespace RALNEVAN.Generic
{
	/// <summary>
	/// An object whose working state TrafficVehicleHandler drives: it is switched on near the
	/// camera and off beyond its working distance or whenever it cannot be enabled.
	/// </summary>
	public class GenericObjectBase : MonoBehaviour
	{
		public float manualWorkingDistance = 0;
		public bool makeItRealAllowed = true;
		[HideInInspector] public bool temporalInfiniteWorkingDistance = false;
		[HideInInspector] public bool forceImpostorStoppedIfExists = false;
		[HideInInspector] public bool outofPathVehicle = false;



		void Start()
		{
			StartExtended();
		}



		/// <summary>
		/// Without a camera nothing changes. An object switched back on, by this or by anything
		/// else, resurrects itself when enabled.
		/// </summary>
		public void HandleWorkingState()
		{
			Camera mainCamera = Camera.main;
			if (WeAreTheMainCamera.RealCamera)
			{
				mainCamera = WeAreTheMainCamera.RealCamera;
			}

			if (!mainCamera)
			{
				return;
			}

			bool working = CanBeEnabled() && Vector3.Distance(mainCamera.transform.position, transform.position) < GetWorkingDistance();
			if (working != gameObject.activeSelf)
			{
				gameObject.SetActive(working);
			}
		}



		protected virtual void StartExtended()
		{

		}



		protected virtual float GetWorkingDistance()
		{
			return manualWorkingDistance;
		}



		protected virtual bool CanBeEnabled()
		{
			return true;
		}



		protected virtual void Resurrect()
		{

		}
	}
}
