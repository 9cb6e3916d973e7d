/*
 * Drives the in-game HUD and pause menu. Awake finds each element by name, in the scene or under
 * this object, hides the menu and the car and air buttons, and loads saved mouse sensitivities
 * into the sliders and the first-person controller. Update runs HandleOptions for the pause,
 * reload and menu keys, then, only while a MainCharacter exists, refreshes life, ammo, the hit
 * flash, the bullet-time gauge, the crosshair and the timed messages. ShowBasicMessage and
 * ShowSecondaryMessage set a text and a duration that UpdateMessages counts down. Pause state is
 * the static GenericSceneConfiguration.PAUSE_MODE, which SceneConnector and PostProcessHandler
 * also read or clear.
 */
using UnityEngine;
using UnityEngine.SceneManagement; 
using UnityEngine.UI;

namespace RALNEVAN.OneClickWeaponCreator
{
	public class MainHUD : MonoBehaviour 
	{
		//--------[SINGLETON]
		public static MainHUD Singleton = null;
		
		//--------[BASIC_STUFF]
		GenericCrosshair MainCrosshair;
		Fadeable StrokeBG;
		[HideInInspector]public Fadeable WaveBG;
		Fadeable BlackBG;
		Text LifeText;
		Text BulletText;
		Text BasicMessage;
		Text SecondaryMessage;
		/// <summary>
		/// Seconds left to show the basic message; UpdateMessages lowers it by frame time.
		/// </summary>
		float basicMessageCounter;
		/// <summary>
		/// Blink phase in seconds, cycling from 0 to 0.5; the text shows only in the upper half of
		/// the cycle.
		/// </summary>
		float basicMessageBlink;
		float secondaryMessageCounter;
		float secondaryMessageBlink;
		Fadeable BulletTimeIdentifier;
		bool crosshairAllowed = true;
		GameObject OptionsMenu = null;
		[HideInInspector]public GameObject PlayerButtons = null;
		[HideInInspector]public GameObject CarButtons = null;
		[HideInInspector]public GameObject AirButtons = null;
		[HideInInspector]public Slider XSensitibitySlider;
		[HideInInspector]public Slider YSensitibitySlider;
		
		//--------[ACCESORS]
		public bool CrosshairAllowed { set { crosshairAllowed = value; }}

		//--------[NEW_STRIKE]
		public void NewStrike()
		{
			// Jumps the overlay to full; while the character lives, Update's DecrementFading fades
			// it back out, giving a short hit flash.
			StrokeBG.fading = 1.0f;
		}
		
		//--------[SHOW_BASIC_MESSAGE]
		public void ShowBasicMessage (string text, float time)
		{
			basicMessageCounter = time;
			BasicMessage.text = text;
		}
		
		//--------[SHOW_SECONDARY_MESSAGE]
		public void ShowSecondaryMessage (string text, float time)
		{
			secondaryMessageCounter = time;
			SecondaryMessage.text = text;
		}
		
		//--------[UPDATE_MESSAGES]
		void UpdateMessages ()
		{		
			// Text shows only while time remains and during the second half of each 0.5 s blink
			// cycle, so it flashes about twice a second.
			BasicMessage.enabled = (basicMessageCounter > 0.0f && basicMessageBlink > 0.25f);
			basicMessageBlink += Time.deltaTime;
			if (basicMessageBlink > 0.5f) basicMessageBlink = 0.0f;
			// Clamping before the subtraction keeps the counter settled at one frame below zero,
			// which still reads as hidden.
			if (basicMessageCounter <= 0.0f) basicMessageCounter = 0.0f;
			basicMessageCounter -= Time.deltaTime;
			
			SecondaryMessage.enabled = (secondaryMessageCounter > 0.0f && secondaryMessageBlink > 0.25f);
			secondaryMessageBlink += Time.deltaTime;
			if (secondaryMessageBlink > 0.5f) secondaryMessageBlink = 0.0f;
			if (secondaryMessageCounter <= 0.0f) secondaryMessageCounter = 0.0f;
			secondaryMessageCounter -= Time.deltaTime;
		}

		//--------[HANDLE_OPTIONS]
		void HandleOptions()
		{
		// M, Escape or the Pause button pauses; pressing one while already paused leaves pause and
		// asks SceneConnector for the menu scene.
		if ( Input.GetKeyDown(KeyCode.M) ||  
			 Input.GetKeyDown(KeyCode.Escape) || 
			 RALNEVAN.SpecialInput.RALNEVANCrossPlatformInputManager.GetButtonUp("Pause") ) 
		{	
			if (GenericSceneConfiguration.PAUSE_MODE)
			{
				if (SceneConnector.Singleton) SceneConnector.Singleton.GoToMenu();
				else Debug.Log("NOTE: There is no SceneConnector");
				GenericSceneConfiguration.PAUSE_MODE = false;
			}
			else
				GenericSceneConfiguration.PAUSE_MODE = true;
		}
		
		// The menu follows PAUSE_MODE each frame, so other code that changes the flag also shows
		// or hides the menu.
		OptionsMenu.gameObject.SetActive ( GenericSceneConfiguration.PAUSE_MODE );
		
		// R or ReloadScene restarts the level through SceneConnector's fade when one exists, and
		// otherwise reloads the active scene directly.
		if ( Input.GetKeyDown(KeyCode.R) || 
			 RALNEVAN.SpecialInput.RALNEVANCrossPlatformInputManager.GetButtonUp("ReloadScene") ) 
		{	
			if (SceneConnector.Singleton) SceneConnector.Singleton.GoToActualLevel();
			else SceneConnector.JustReloadActualScene();
		}
		
		
		if (GenericSceneConfiguration.PAUSE_MODE)
		{
		if ( Input.GetKeyDown(KeyCode.Return) ||
			 RALNEVAN.SpecialInput.RALNEVANCrossPlatformInputManager.GetButtonUp("ContinueToGame")) 
		{	
			Debug.Log("ContinueToGame");
			GenericSceneConfiguration.PAUSE_MODE = false;
		}
		}
		
		if ( GenericSceneConfiguration.PAUSE_MODE && 
			 RALNEVAN.SpecialInput.RALNEVANCrossPlatformInputManager.GetButtonUp("BackToMenu")) 
		{	
			Debug.Log("BackToMenu");
			GenericSceneConfiguration.PAUSE_MODE = false;
			if (SceneConnector.Singleton) SceneConnector.Singleton.GoToMenu();
			else Debug.Log("NOTE: There is no SceneConnector");
		}
		
		// While a character exists, slider values are copied into the config and the controller,
		// and SaveConfig runs, on every frame.
		if (MainCharacter.Singleton)
		{
		ConfigSaver.Singleton.parameters.actualXSensitibity = XSensitibitySlider.value;
		ConfigSaver.Singleton.parameters.actualYSensitibity = YSensitibitySlider.value;
		RALNEVAN.Characters.FirstPerson.RALNEVANFirstPersonController.XSENSITIBITY = ConfigSaver.Singleton.parameters.actualXSensitibity;
		RALNEVAN.Characters.FirstPerson.RALNEVANFirstPersonController.YSENSITIBITY = ConfigSaver.Singleton.parameters.actualYSensitibity;
		ConfigSaver.Singleton.SaveConfig();
		}
		
		}

		//--------[AWAKE]	
		void Awake()
		{
			Singleton = this;
            // Runs before the lines below that read ConfigSaver.Singleton.parameters.
            ConfigSaver.LoadIfNotExists();

			MainCrosshair     = GameObject.Find("MainCrosshair").GetComponent<GenericCrosshair>();		
			StrokeBG          = GameObject.Find("StrokeBG").GetComponent<Fadeable>();
			StrokeBG.fading   = 0.0f;
			WaveBG            = GameObject.Find("WaveBG").GetComponent<Fadeable>();
			// The image is enabled but the object deactivated, so the wave overlay appears as soon
			// as WaveBG is activated elsewhere.
			WaveBG.GetComponent<Image>().enabled = true;
			WaveBG.gameObject.SetActive(false);
			BlackBG           = GameObject.Find("BlackBG").GetComponent<Fadeable>();
			LifeText          = GameObject.Find ("LifeText").GetComponent<Text>();
			BulletText        = GameObject.Find ("BulletText").GetComponent<Text>();
			BulletTimeIdentifier = (BasicFunctions.GetTransformInChildsByName(transform, "BulletTimeIdentifier")).GetComponent<Fadeable>();

			BasicMessage      = BasicFunctions.GetTransformInChildsByName(transform, "BasicMessage").GetComponent<Text>();
			BasicMessage.enabled = false;
			SecondaryMessage  = BasicFunctions.GetTransformInChildsByName(transform, "SecondaryMessage").GetComponent<Text>();
			SecondaryMessage.enabled = false;
			OptionsMenu       = GameObject.Find("OptionsMenu"); 
			// The canvas is enabled but the menu starts inactive; HandleOptions then sets it from
			// PAUSE_MODE.
			OptionsMenu.GetComponent<Canvas>().enabled = true;
			OptionsMenu.gameObject.SetActive(false);
			
			PlayerButtons     = BasicFunctions.GetTransformInChildsByName(transform, "PlayerButtons").gameObject;
			CarButtons        = BasicFunctions.GetTransformInChildsByName(transform, "CarButtons").gameObject;
			AirButtons        = BasicFunctions.GetTransformInChildsByName(transform, "AirButtons").gameObject;
			CarButtons.gameObject.SetActive(false);
			AirButtons.gameObject.SetActive(false);

			XSensitibitySlider = (BasicFunctions.GetTransformInChildsByName(transform, "XSensitibitySlider")).GetComponent<Slider>();
			YSensitibitySlider = (BasicFunctions.GetTransformInChildsByName(transform, "YSensitibitySlider")).GetComponent<Slider>();
			XSensitibitySlider.value = ConfigSaver.Singleton.parameters.actualXSensitibity;
			YSensitibitySlider.value = ConfigSaver.Singleton.parameters.actualYSensitibity;
			
			RALNEVAN.Characters.FirstPerson.RALNEVANFirstPersonController.XSENSITIBITY = ConfigSaver.Singleton.parameters.actualXSensitibity;
			RALNEVAN.Characters.FirstPerson.RALNEVANFirstPersonController.YSENSITIBITY = ConfigSaver.Singleton.parameters.actualYSensitibity;
		}


		//--------[UPDATE]
		void Update ()
		{
			HandleOptions();

			if (MainCharacter.Singleton)
			{
				StrokeBG.speed = 2.0f;
				// Fades the overlay up while the character is dead and down otherwise.
				if (MainCharacter.Singleton.GetDeadState()) StrokeBG.IncrementFading(); else StrokeBG.DecrementFading();
				BlackBG.fading = 0.7f;
				// The cast truncates, so a life of 57.9 shows as 57.
				LifeText.text = ( (int) MainCharacter.Singleton.GetLife() ).ToString();
				BulletText.text = MainCharacter.Singleton.GetActualWeaponActualBullets() + "/" + MainCharacter.Singleton.GetActualWeaponMaxBullets();
				UpdateMessages();
			
				bool validHUDCrosshair = true;
				if (MainCharacter.Singleton)
				{
					// The HUD crosshair hides while aiming in first person; crosshairAllowed false
					// hides it in every case.
					if (MainCharacter.Singleton.AimEnabled && !MainCharacter.Singleton.ThirdPersonCameraEnabled)					
						validHUDCrosshair = false;
				}
				MainCrosshair.gameObject.SetActive( validHUDCrosshair && crosshairAllowed );
				// Dividing by 100 turns the power into a fade level, so a power of 40 gives 0.4.
				float bulletTimePower = MainCharacter.Singleton.GetBulletTimePower() / 100.0f;
				BulletTimeIdentifier.SetFading(bulletTimePower);
			}
		}
	}
}
