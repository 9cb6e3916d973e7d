using UnityEngine;
using UnityEngine.UI;

namespace RALNEVAN.OneClickWeaponCreator
{
	/// <summary>
	/// Fades its UI element: fading, from 0 to 1, is the element's alpha, and it moves by speed
	/// per second.
	/// </summary>
	public class Fadeable : MonoBehaviour
	{
		//--------[FADING]
		public float speed = 1.0f;
		public float fading = 1.0f;

		public void IncrementFading()
		{
			SetFading(fading + speed * Time.deltaTime);
		}

		public void DecrementFading()
		{
			SetFading(fading - speed * Time.deltaTime);
		}

		public void SetFading(float f)
		{
			fading = Mathf.Clamp01(f);
		}

		public float GetFading()
		{
			return fading;
		}

		//--------[UPDATE]
		void Update()
		{
			Graphic element = GetComponent<Graphic>();
			if (element)
			{
				Color c = element.color;
				c.a = fading;
				element.color = c;
			}
		}
	}
}
