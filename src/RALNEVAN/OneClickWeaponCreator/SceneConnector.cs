/*
 * Carries the player between scenes behind a loading fade and outlives scene loads. Start requests
 * level 1 at once; GoToLevelByIndex only records the target and sets a flag, and Update fades
 * LoadingBG in until it is full, calls SceneManager.LoadScene, then fades back out. Index 1 serves
 * as the menu, and reaching it clears PAUSE_MODE.
 */
using UnityEngine;
using UnityEngine.SceneManagement; 

namespace RALNEVAN.OneClickWeaponCreator
{
	public class SceneConnector : MonoBehaviour 
	{	
		//--------[LEVEL]
		bool 		levelToLoad;
		public static SceneConnector Singleton = null;
		int actualLevel = 1;

		//--------[BASIC_STUFF]
		GameObject SceneConnectorCamera;
		Fadeable LoadingBG;

		//--------[START]
		void Start ()
		{
			// Keeping this object across loads keeps Singleton, actualLevel and the fade alive
			// while scenes change.
			DontDestroyOnLoad (transform.gameObject); 	
			Singleton = this;
			
			SceneConnectorCamera = GameObject.Find("SceneConnectorCamera");
			SceneConnectorCamera.gameObject.SetActive(false);
			LoadingBG = GameObject.Find("LoadingBG").GetComponent<Fadeable>();
			GoToLevelByIndex(actualLevel);
		}
		
		//--------[GO_TO_MENU]
		public void GoToMenu()
		{
			GoToLevelByIndex(1);
		}
		
		//--------[GO_TO_ACTUAL_LEVEL]
		public void GoToActualLevel()
		{
			GoToLevelByIndex(actualLevel);
		}
		
		public static void JustReloadActualScene() 
		{
			// Reloads at once by name, without the loading fade.
			SceneManager.LoadScene (SceneManager.GetActiveScene().name);
		}
		
		//--------[GO_TO_LEVEL_BY_INDEX]
		public void GoToLevelByIndex(int levelIndex)
		{	
			if (PostProcessHandler.Singleton) PostProcessHandler.Singleton.gameObject.SetActive(true);
			levelToLoad = true;
			actualLevel = levelIndex;
		}
		
		//--------[UPDATE]
		void Update ()
		{
			LoadingBG.speed = 2.0f;
			// The fade object is active only while its fade is above zero.
			LoadingBG.gameObject.SetActive (LoadingBG.GetFading() > 0.0f);	
			
			if (levelToLoad)
			{
				LoadingBG.IncrementFading();
				if (LoadingBG.fading >= 1.0f) 
				{
					SceneManager.LoadScene(actualLevel);
					levelToLoad = false;
				}
			}
			else
			{
				LoadingBG.DecrementFading();
				// While idle on scene index 1 or below, pause is cleared each frame.
				if (actualLevel <= 1) GenericSceneConfiguration.PAUSE_MODE = false;
			}
		}
	}
}
