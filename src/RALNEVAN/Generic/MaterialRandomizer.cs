using UnityEngine;
using System.Collections.Generic;

namespace RALNEVAN.Generic
{
	/// <summary>
	/// Gives its renderer one of materialList at random, on Awake and on each call.
	/// </summary>
	public class MaterialRandomizer : MonoBehaviour
	{
		public List<Material> materialList = new List<Material>();



		void Awake()
		{
			RandomizeMaterial();
		}



		/// <summary>
		/// An empty list is only logged.
		/// </summary>
		public void RandomizeMaterial()
		{
			if (materialList.Count == 0)
			{
				Debug.Log("NOTE -> MaterialRandomizer has no materials in " + name);
				return;
			}

			GetComponent<Renderer>().material = materialList[Random.Range(0, materialList.Count)];
		}
	}
}
