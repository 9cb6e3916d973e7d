/*
 * Colours a traffic light by its state and shows an orange phase while actualStateTime is at or
 * below timeInOrange. It also prints the whole seconds of actualStateTime on its TimeText child.
 */
using UnityEngine;

namespace RALNEVAN.FastTrafficSystem
{
    public class ComplexTrafficLight : GenericTrafficLight
	{
        private Renderer actualRenderer = null;
		private Transform TimeText = null;

		public float timeInOrange;



		protected override void AwakeExtended()
		{
            gameObject.AddComponent<GenericObject>();

			actualRenderer = gameObject.GetComponent<Renderer>();
			TimeText = BasicFunctions.GetTransformInChildsByName(transform, "TimeText");
		}



		public override bool GetRed()
		{
			// Orange counts as red, so cars are stopped whenever actualStateTime is at or below
			// timeInOrange, whatever the state.
			return (state == STATE.STATE_RED || actualStateTime <= timeInOrange);
		}



		protected override void DoOnGreen()
		{
			if (actualRenderer)
			{
				Color myColor = Color.green;
				// Keeps at least one second of true green. With timeInGreen 13, timeInOrange is
				// capped at 12, and a negative value becomes 0.
				timeInOrange = Mathf.Clamp(timeInOrange, 0, timeInGreen - 1);

				if (actualStateTime <= timeInOrange)
				{
					myColor = new Color(1, 0.5f, 0);
				}
				myColor.a = 0.9f;
				// Renderer.material gives this renderer its own material copy, so other lights
				// sharing the asset keep their colour.
				actualRenderer.material.color = myColor;
			}
		}



		protected override void DoOnRed()
		{
            if(actualRenderer)
            {
				Color myColor = Color.red;
				myColor.a = 0.9f;
				actualRenderer.material.color = myColor;
            }
        }



		protected override void UpdateExtended()
		{
			// The cast truncates, so 12.7 shows as 12s.
			TimeText.GetComponent<TextMesh>().text = ((int) actualStateTime) + "s";
		}
	}
}
