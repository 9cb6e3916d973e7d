/*
 * Counts down effectDuration seconds from each enable, then stops the particle system with its
 * children and disables any CFX_Demo_Translate.
 */
using UnityEngine;

[RequireComponent(typeof(ParticleSystem))]

public class CFX_AutoStopLoopedEffect : MonoBehaviour
{
	public float effectDuration = 2.5f;

	private float d;

	void OnEnable()
	{
		d = effectDuration;
	}

	void Update()
	{
		// The d > 0 guard makes the stop run once per enable.
		if (d > 0)
		{
			d -= Time.deltaTime;
			if (d <= 0)
			{
				GetComponent<ParticleSystem>().Stop(true);
				//Disable translate if it is on
				var rotationScript = gameObject.GetComponent<CFX_Demo_Translate>();
				if (rotationScript != null) rotationScript.enabled = false;
			}
		}
	}
}
