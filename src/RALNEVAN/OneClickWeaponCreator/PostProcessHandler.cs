/*
 * Sets the camera's image effects from the scene's GenericSceneConfiguration and ties the Blur
 * effect to pause. Update searches for the configuration each frame; on the first frame it is
 * found, the named filters are switched once from its flags, and from then on Blur is enabled
 * exactly while PAUSE_MODE is set.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;

namespace RALNEVAN.OneClickWeaponCreator
{
	public class PostProcessHandler : MonoBehaviour
	{
		//--------[SINGLETON]
		public static PostProcessHandler Singleton = null;
		

		//--------[START]
		void Start ()
		{
			Singleton = this;
		}
		
		//--------[LOAD_CONFIGURED_FILTERS]
		bool loadConfiguredFilters = true;

		//--------[ENABLE_FILTER_BY_NAME]
		void EnableFilterByName(bool enableYes, string filterName)
		{	
			Camera realCamera = Camera.main;
			// Prefers WeAreTheMainCamera.RealCamera over Camera.main when it is set; with neither
			// camera, nothing changes.
			if (RALNEVAN.Basics.WeAreTheMainCamera.RealCamera) realCamera = RALNEVAN.Basics.WeAreTheMainCamera.RealCamera;
			if (!realCamera) return;
			
			// Effects are found by component type name, so a camera without one is skipped without
			// error.
			if (realCamera && realCamera.GetComponent(filterName)) 
				(realCamera.GetComponent(filterName) as MonoBehaviour).enabled = enableYes; 
		}

		//--------[UPDATE]
		void Update ()
		{
			GenericSceneConfiguration scene =  FindObjectOfType(typeof(GenericSceneConfiguration)) as GenericSceneConfiguration;
			if (scene)
			{		
				if (loadConfiguredFilters)
				{
					// Cleared first so the scene flags are applied only once for this component's
					// lifetime.
					loadConfiguredFilters = false;
				
					EnableFilterByName(scene.DOFEnabled, 				"DepthOfField");	
					EnableFilterByName(scene.EdgeDetect, 				"EdgeDetection");	
					EnableFilterByName(scene.SSAO, 						"ScreenSpaceAmbientOcclusion");	
					EnableFilterByName(scene.SepiaTone, 				"SepiaTone");	
					EnableFilterByName(scene.FastBloom, 				"BloomOptimized");	
					EnableFilterByName(scene.NoiseAndGrain, 			"NoiseAndGrain");	
					EnableFilterByName(scene.GrayScale, 				"Grayscale");	
					// Blur is enabled here, but the lines below reset it from PAUSE_MODE in the
					// same frame.
					EnableFilterByName(true, 							"Blur");	
				}
			
				Camera realCamera = Camera.main;
				if (RALNEVAN.Basics.WeAreTheMainCamera.RealCamera) realCamera = RALNEVAN.Basics.WeAreTheMainCamera.RealCamera;
				if (!realCamera) return;
				
				if (realCamera)
				if (realCamera.GetComponent("Blur"))
				(realCamera.GetComponent("Blur") as MonoBehaviour).enabled = GenericSceneConfiguration.PAUSE_MODE;
			}
		
		}
	}
}
