using UnityEngine;
using System.Collections.Generic;

namespace RALNEVAN.OneClickWeaponCreator
{
	/// <summary>
	/// Draws enemies within its Influence while it is working, that is active and enabled.
	/// </summary>
	public class GenericDecoy : MonoBehaviour
	{
		//--------[DECOYS]
		public static List<GenericDecoy> decoyList = new List<GenericDecoy>();
		public float Influence = 10.0f;

		//--------[AWAKE]
		void Awake()
		{
			decoyList.Add(this);
		}

		//--------[ON_DESTROY]
		void OnDestroy()
		{
			decoyList.Remove(this);
		}

		public bool GetIsWorking()
		{
			return isActiveAndEnabled;
		}
	}
}
