using UnityEngine;

namespace RALNEVAN.Basics
{
	/// <summary>
	/// Put on the camera that the scripts must treat as the main one; it wins over Camera.main.
	/// </summary>
	[RequireComponent(typeof(Camera))]
	public class WeAreTheMainCamera : MonoBehaviour
	{
		static public Camera RealCamera = null;



		void Awake()
		{
			RealCamera = GetComponent<Camera>();
		}
	}
}
