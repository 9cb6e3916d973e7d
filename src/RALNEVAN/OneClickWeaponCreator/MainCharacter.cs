/*
 * Drives the player character of a shooter: at Start it finds its parts among the child objects by
 * name, instantiates the weapon prefabs and fills fixed pools of missiles, physics grenades and
 * physics bullets; each unpaused Update then runs input, bullet time, weapon selection, aim, a
 * weapon state machine, weapon sway, lights, the death camera, the recoil and tremor splines and
 * the third-person Animator, in a fixed order. Almost every weapon query goes through
 * `selectedWeapon`, an index into `weaponList`, so the list must hold at least one weapon.
 * `weaponState`, `actualAnimationName` and `actionSufix` link the state machine to the renderer
 * toggles and to the clip it plays. `ThirdPersonCharacter` is non-null only when a child with that
 * name exists, and it switches many steps between first-person and third-person behaviour. Start's
 * call order matters: the lookups must come before weapon creation, and the third-person lookup
 * before the shadow pass.
 */
using UnityEngine;
using System.Collections.Generic;
using RALNEVAN.Basics;
using RALNEVAN.SpecialInput;
using RALNEVAN.Characters.FirstPerson;
using RALNEVAN.OneClickCarCreator;

namespace RALNEVAN.OneClickWeaponCreator
{
	public class MainCharacter : MonoBehaviour {
		/// <summary>
		/// CheckSpineIK leaves the spine bone untouched while this is true.
		/// </summary>
		private bool 	AIEnabled = false;
		
		//--------------------------------------------------
		//				BASIC
		//--------------------------------------------------

		private const int DOWN_PART_LAYER = 0;
		/// <summary>
		/// These two values serve both as Animator layer indices and as the keys of
		/// SetAnimationNameByLayer: 0 is the lower-body layer, 1 the upper-body layer.
		/// </summary>
		private const int UP_PART_LAYER = 1;

		/// <summary>
		/// Assigned in Start, so when several instances start, the last one to run Start is the one
		/// held here.
		/// </summary>
		public static MainCharacter Singleton = null;
		/// <summary>
		/// Kept within 0..100: AddLife caps it at 100 and ReceiveAttack floors it at 0, which is
		/// also where death begins.
		/// </summary>
		private float life = 100;
		/// <summary>
		/// Set to 0.5 by each accepted hit. ReceiveAttack ignores new hits until UpdateTimers has
		/// brought it back to zero or below.
		/// </summary>
		private float timerBetweenReceivedAttacks = 0.0f;
		private bool deadState = false;

		
		// Time for fix positions problems
		private float repositionatePlayerDisabledThisFrameCounter = 1;

		//--------------------------------------------------
		//				GENERIC OBJECTS
		//--------------------------------------------------
		
		private GameObject 	misilsContainer;
		/// <summary>
		/// Found by name in FindSomeImportantObjects. It supplies the Camera whose FOV aiming
		/// changes and the AudioSource for hit and death sounds, and it is moved by the death
		/// camera.
		/// </summary>
		private GameObject 	FirstPersonCamera;
		/// <summary>
		/// Offset by the tremor spline each first-person frame, starting from the local position
		/// captured at startup.
		/// </summary>
		private Transform 	PlayerContainer;
		private Transform 	PlayerAim;
		private GameObject 	MainMesh;
		private GameObject 	CharacterRigidBody;
		
		/// <summary>
		/// These placeholder bases are shown or hidden by EnableOrDisableRenderers. CreateWeapons
		/// clears their meshes and parents the basic-gun and shotgun instances directly under their
		/// bases.
		/// </summary>
		private GameObject WeaponBase_Rifle;
		private GameObject WeaponBase_BasicGun;
		private GameObject WeaponBase_ShotGun;
		private GameObject WeaponBase_MachineGun;
		private GameObject WeaponBase_Bazooka;
		private GameObject Bullet;
		/// <summary>
		/// Looked up by the child name "Box001". It stays visible for every weapon type except the
		/// basic gun and the shotgun.
		/// </summary>
		private GameObject FlashOne;
		/// <summary>
		/// The hands mesh, found by the child name "HandsOK". Its renderer gets mainTexture or
		/// secondaryTexture depending on the weapon and is hidden while the machine-gun base is
		/// shown.
		/// </summary>
		private GameObject MeshToTexturize;
		
		/// <summary>
		/// Used for the hands unless the basic gun is selected, in which case secondaryTexture is
		/// used.
		/// </summary>
		public Texture mainTexture;
		public Texture secondaryTexture;
		
		/// <summary>
		/// Taken from MainMesh, or from this object when MainMesh has none. It can stay null, so
		/// every use checks it first.
		/// </summary>
		private Animation meshAnimation;
		/// <summary>
		/// Disabled while dead in UpdateCameraAndOthers; HandleAnimations reads its IsJumping flag.
		/// </summary>
		private RALNEVANFirstPersonController characterController;
		
		//--------------------------------------------------
		//				REFERENCES
		//--------------------------------------------------
		
		private Vector3 PlayerContainerBasePosition = Vector3.zero;
		/// <summary>
		/// Captured once at startup. While dead, the death offset is added to this base rather than
		/// to the current position, so the offset never builds up.
		/// </summary>
		private Vector3 cameraBasePosition = Vector3.zero;
		/// <summary>
		/// Restored whenever aim is off, so the aim offset replaces the position instead of adding
		/// up frame after frame.
		/// </summary>
		private Vector3 PlayerAimOriginalLocalPosition = Vector3.zero;
		
		/// <summary>
		/// Calls GetComponent on every access, and fails if CharacterRigidBody has not been found
		/// yet, that is before Start.
		/// </summary>
		public Collider CharacterRigidBodyCollider
		{
			get
			{
				return CharacterRigidBody.GetComponent<Collider>();
			}
		}
		
		//--------------------------------------------------
		//				MESH ANIMATION STATE
		//--------------------------------------------------
		
		private bool GetMeshAnimationPlaying()
		{
			// The Unity object test is false for a null or destroyed Animation, so a missing
			// component reads as "not playing".
			if(meshAnimation)
			{
				return meshAnimation.isPlaying;
			}
			return false;
		}
		
		/// <summary>
		/// Checks one named clip. bazooka_shoot relies on this to hold the state until its shoot
		/// clip ends.
		/// </summary>
		private bool GetMeshAnimationPlaying(string animationName)
		{
			if(meshAnimation)
			{
				return meshAnimation.IsPlaying(animationName);
			}
			return false;
		}
		
		//--------------------------------------------------
		//				GENERIC HANDLES
		//--------------------------------------------------
		
		
		private void HandleCursor()
		{
			// Runs every unpaused frame, so the cursor's visibility and lock state are reapplied
			// even if something else changes them.
			if(cursorEnabledInEditorMode)
			{
				if(Cursor.visible == false)
				{
					Cursor.visible = true;
				}
				Cursor.lockState = CursorLockMode.None;// Free the cursor for debug
			}
			else
			{
				if(Cursor.visible == true)
				{
					Cursor.visible = false;
				}
				Cursor.lockState = CursorLockMode.Locked; // Stuck the cursor to the center of the screen for play
			}
		}
		
		/// <summary>
		/// Sets the counter back to 1. UpdateTimers subtracts deltaTime from it, and
		/// ReposionatePlayerToBase acts only once it is below zero, so this blocks repositioning
		/// for about one second, roughly 60 frames at 60 fps.
		/// </summary>
		public void RepositionatePlayerDisabledThisFrame()
		{
			repositionatePlayerDisabledThisFrameCounter = 1;
		}

		/// <summary>
		/// Makes the next UpdateWeaponStates play the "Weapon_All" clip once, whatever the weapon
		/// state.
		/// </summary>
		void OnEnable()
		{
			justEnabled = true;
		}
		
		/// <summary>
		/// Set from the transform in Start and used as the point ReposionatePlayerToBase returns
		/// to.
		/// </summary>
		Vector3 basePosition = Vector3.zero;
		Quaternion baseRotation = Quaternion.identity;

		/// <summary>
		/// The zone argument is only written to the log. Because the counter starts at 1, calls
		/// during the first second after loading, and within a second of
		/// RepositionatePlayerDisabledThisFrame, do nothing.
		/// </summary>
		public void ReposionatePlayerToBase(string zone)
		{
			Debug.Log("ReposionatePlayerToBase in " + zone);
			if(repositionatePlayerDisabledThisFrameCounter < 0)
			{
				transform.position = basePosition;
				transform.rotation = baseRotation;
				BasicFunctions.ShowBasicMessage("REPOSIONATED!",2);
			}
		}
		
		//--------------------------------------------------
		//				CREATE CONTAINERS
		//--------------------------------------------------
		
		private void CreateContainers()
		{
			// Parent of the missile pool. It must exist before CreateMisils runs, which Start
			// ensures.
			misilsContainer = new GameObject("_MISILS");
		}
		
		//--------------------------------------------------
		//				TIMERS
		//--------------------------------------------------
		
		public void UpdateTimers()
		{
			// Clamping to zero before subtracting keeps the timer at most one frame below zero,
			// for example 0 - 0.016 = -0.016. The reposition counter is not clamped and keeps
			// falling.
			if(timerBetweenReceivedAttacks <= 0.0f)
			{
				timerBetweenReceivedAttacks = 0.0f;
			}
			timerBetweenReceivedAttacks -= Time.deltaTime;
			repositionatePlayerDisabledThisFrameCounter -= Time.deltaTime;
		}
		
		
		//--------------------------------------------------
		//				CHARACTER RIGID BODY
		//--------------------------------------------------
		
		public GameObject GetCharacterRigidBodyObject()
		{
			return CharacterRigidBody;
		}
		
		//--------------------------------------------------
		//				GENERIC PROPS
		//--------------------------------------------------
		
		
		private bool GetBasicGunSelected()
		{
			// Each of these checks reads weaponList[selectedWeapon], so they need a non-empty
			// weapon list and a valid index.
			return weaponList[selectedWeapon].weaponType == GenericWeapon.WeaponType.basicGun;
		}
		private bool GetShotGunSelected()
		{
			return weaponList[selectedWeapon].weaponType == GenericWeapon.WeaponType.shotgun;
		}
		private bool GetGrenadeLauncherSelected()
		{
			return weaponList[selectedWeapon].weaponType == GenericWeapon.WeaponType.grenadeLauncher;
		}
		private bool GetNoWeaponSelected()
		{
			return weaponList[selectedWeapon].weaponType == GenericWeapon.WeaponType.noWeapon;
		}
		private bool GetBazookaSelected()
		{
			return weaponList[selectedWeapon].weaponType == GenericWeapon.WeaponType.bazooka;
		}
		private bool GetRifleSelected()
		{
			return weaponList[selectedWeapon].weaponType == GenericWeapon.WeaponType.rifle;
		}
		private bool GetMachineGunSelected()
		{
			return weaponList[selectedWeapon].weaponType == GenericWeapon.WeaponType.machinegun;
		}
		
		/// <summary>
		/// Called every frame while in takeWeapon. Third person picks the base from the weapon
		/// type. First person picks it from the current animation family, so any weapon in the
		/// rifle family that is not a basic gun or shotgun shows the rifle base.
		/// </summary>
		private void EnableOrDisableRenderers()
		{
			// The first-person arms are hidden while dead and whenever a third-person model
			// exists.
			MainMesh.gameObject.SetActive(!GetDeadState() && !ThirdPersonCharacter);
			
			if(ThirdPersonCharacter)
			{
				// The rifle base is shared by rifles and grenade launchers, and a no-weapon
				// selection shows no base at all.
				WeaponBase_Rifle.gameObject.SetActive(GetRifleSelected() || GetGrenadeLauncherSelected());
				WeaponBase_MachineGun.gameObject.SetActive(GetMachineGunSelected());
				WeaponBase_Bazooka.gameObject.SetActive(GetBazookaSelected());
				WeaponBase_BasicGun.gameObject.SetActive(GetBasicGunSelected());
				WeaponBase_ShotGun.gameObject.SetActive(GetShotGunSelected());
			}
			else
			{
				// actualAnimationName is "Rifle" for basic gun, shotgun, rifle, grenade launcher
				// and no weapon, so those are told apart here by the selected type.
				WeaponBase_Rifle.gameObject.SetActive(actualAnimationName == RIFLE_NAME && !GetBasicGunSelected() && !GetShotGunSelected());
				WeaponBase_MachineGun.gameObject.SetActive(actualAnimationName == MACHINEGUN_NAME);
				WeaponBase_Bazooka.gameObject.SetActive(actualAnimationName == BAZOOKA_NAME);
				WeaponBase_BasicGun.gameObject.SetActive(actualAnimationName == RIFLE_NAME && GetBasicGunSelected());
				WeaponBase_ShotGun.gameObject.SetActive(actualAnimationName == RIFLE_NAME && GetShotGunSelected());
			}
			
			// Only the selected weapon instance is active; all others are deactivated.
			for(int a=0;a<weaponList.Count;a++)
			{
				weaponList[a].gameObject.SetActive(selectedWeapon == a);
			}
			
			// The bullet mesh appears only in first person with a rifle-family weapon other than
			// the basic gun and shotgun.
			Bullet.gameObject.SetActive(actualAnimationName == RIFLE_NAME && !GetBasicGunSelected() && !GetShotGunSelected() && !ThirdPersonCharacter);
			FlashOne.gameObject.SetActive(!GetBasicGunSelected() && !GetShotGunSelected());
			if(!GetBasicGunSelected())
			{
				MeshToTexturize.GetComponent<Renderer>().material.mainTexture = mainTexture;
			}
			else
			{
				MeshToTexturize.GetComponent<Renderer>().material.mainTexture = secondaryTexture;
			}
			// The hands renderer is hidden whenever the machine-gun base is active.
			MeshToTexturize.GetComponent<Renderer>().enabled = !WeaponBase_MachineGun.gameObject.activeSelf;
		}
		
		//--------------------------------------------------
		//				MAIN MESH MOVEMENT
		//--------------------------------------------------
		
		private void UpdateMainMeshLocalPosition()
		{
			// The mesh sits at WeaponPosition, whose height TakeWeapon and LeaveWeapon animate,
			// plus the recoil spline's current point. That spline has a control point at z =
			// -0.16, which pulls the weapon back during recoil.
			if(!ThirdPersonCameraEnabled)
			{
				MainMesh.transform.localPosition = WeaponPosition + splineForRecoilPosition.GetActualPoint();
			}
		}
		
		/// <summary>
		/// The FOV target when not aiming. HandleWeaponAim moves toward it at aimSpeed degrees per
		/// second; for example 25 to 40 takes 15 / 200 = 0.075 s.
		/// </summary>
		public float defaultFov = 40.0f;
		/// <summary>
		/// FOV change per second while entering or leaving aim, scaled by deltaTime.
		/// </summary>
		private float aimSpeed = 200.0f;
		/// <summary>
		/// When true, HandleCursor frees and shows the cursor instead of locking it to the screen
		/// centre.
		/// </summary>
		public bool cursorEnabledInEditorMode = false;
		
		//--------------------------------------------------
		//				DISABLE ALL SHADOWS RECURSION
		//--------------------------------------------------
		
		private void DisableAllShadows(Transform src)
		{
			// Returns at once when a third-person model exists, so that model and the whole
			// hierarchy keep their shadows. Start runs LoadThirdPersonCamera first so this field
			// is already set.
			if(ThirdPersonCharacter)
			{
				return;
			}
			
			if(src.GetComponent<Renderer>())
			{
				src.GetComponent<Renderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
			}
			foreach(Transform t in src)
			{
				if(src.Find(t.name))
				{
					DisableAllShadows(t);
				}
			}
		}


		//--------------------------------------------------
		//				ADD LIFE
		//--------------------------------------------------
		
		
		public float GetLife()
		{
			return life;
		}
		
		/// <summary>
		/// The message is shown even when life is already full, and any amount above 100 is
		/// dropped, for example 90 + 30 becomes 100.
		/// </summary>
		public void AddLife(float l)
		{
			BasicFunctions.ShowBasicMessage("LIFE RESTORED!",2);
			life += l;
			if(life >= 100)
			{
				life = 100;
			}
		}
		
		//--------------------------------------------------
		//				CREATE CAMERA SPLINE
		//--------------------------------------------------
		
		private GenericSplineFunction cameraTremorSpline;
		/// <summary>
		/// Drives the weapon mesh's recoil offset; it is replayed by Restart in RifleShoot.
		/// </summary>
		private GenericSplineFunction splineForRecoilPosition;
		private GenericSplineFunction splineForRecoilRotation;
		/// <summary>
		/// Scales the tremor points, so the control point (0, -1, -1) moves the container by (0,
		/// -0.1, -0.1).
		/// </summary>
		private float tremorMultiplier = 0.1f;
		
		/// <summary>
		/// Each spline is ended right after it is built and replayed only through Restart: the
		/// tremor by GenerateNewTremor on a hit, the recoil pair in RifleShoot. The rifle states
		/// require EndState on both recoil splines before they fire.
		/// </summary>
		private void CreateCameraAndOthersSpline()
		{
			cameraTremorSpline = new GenericSplineFunction();
			
			cameraTremorSpline.AddPoint(new Vector3(0,0.0f,0.0f),false);
			cameraTremorSpline.AddPoint(new Vector3(0,-1.0f,-1.0f),false);
			cameraTremorSpline.AddPoint(new Vector3(0,-0.5f,1.0f),false);
			cameraTremorSpline.AddPoint(new Vector3(0,0,0),true);
			
			cameraTremorSpline.ForceEnd();
			
			//----------------------
			
			splineForRecoilPosition = new GenericSplineFunction();
			
			splineForRecoilPosition.AddPoint(new Vector3(0,0.0f,0.0f),false);
			splineForRecoilPosition.AddPoint(new Vector3(0,0.0f,-0.16f),false);
			splineForRecoilPosition.AddPoint(new Vector3(0,0,0),true);
			
			splineForRecoilPosition.ForceEnd();
			
			//----------------------
			
			splineForRecoilRotation = new GenericSplineFunction();
			
			// All three rotation points are zero, so this spline adds no rotation. Its EndState
			// still takes part in the rifle firing checks together with the position spline.
			splineForRecoilRotation.AddPoint(new Vector3(0,0.0f,0.0f),false);
			splineForRecoilRotation.AddPoint(new Vector3(0,0.0f,0.0f),false);
			splineForRecoilRotation.AddPoint(new Vector3(0,0,0),true);
			
			splineForRecoilRotation.ForceEnd();
		}
		
		/// <summary>
		/// Replays the camera tremor from its first point; UpdateCameraAndOthers advances it.
		/// </summary>
		private void GenerateNewTremor()
		{
			cameraTremorSpline.Restart();
		}
		
		//--------------------------------------------------
		//				RECEIVE ATTACK
		//--------------------------------------------------
		
	
		public List<AudioClip> HitReceivedSoundList = new List<AudioClip>();
		
		/// <summary>
		/// Accepted only while alive and outside the 0.5 s window after the last accepted hit.
		/// HitReceivedSoundList must hold at least one clip, because index 0 is read even when it
		/// is empty. For example, 30 damage at life 20 gives -10, which is clamped to 0 and starts
		/// death.
		/// </summary>
		public void ReceiveAttack (float damage) 
		{
			if(!GetDeadState() && timerBetweenReceivedAttacks <= 0.0f)
			{	
				// The integer Random.Range excludes its upper bound, so the index covers the whole
				// list.
				int randomIndex = Random.Range(0,HitReceivedSoundList.Count);
				BasicFunctions.PlaySound(FirstPersonCamera.GetComponent<AudioSource>(),HitReceivedSoundList[randomIndex]);
				
				GenerateNewTremor();
				
				// Makes HandleAnimations play ReceiveHit on the upper-body layer until that state
				// passes 99 % of its normalized time.
				receivingShoot = true;
				if(MainHUD.Singleton)
				{
					MainHUD.Singleton.NewStrike();
				}
				// Sets the window in which further hits are ignored.
				timerBetweenReceivedAttacks = 0.5f;
				
				life -= damage;
				if(life <= 0)
				{
					life = 0;
					GoToDeadState();
				}
			}
		}
		
		//--------------------------------------------------
		//				RESURRECT
		//--------------------------------------------------
		
		
		private void Resurrect()
		{
			// Acts only while dead. It restores full life, and UpdateDead then moves the camera
			// offset and roll back to zero.
			if(deadState == true)
			{
				Debug.Log("Resurrect");
				life = 100;
				deadState = false;
			}
		}
		
		
		//--------------------------------------------------
		//				GO TO DEAD
		//--------------------------------------------------
		
		
		public AudioClip sound_weDead;
		
		/// <summary>
		/// Death-camera drop in local Y. UpdateDead keeps it within -1.61..0.
		/// </summary>
		private float cameraYOffset = 0.0f;
		private float cameraRotation = 0.0f;
		/// <summary>
		/// Chosen at each death, +1 or -1 with equal odds, to set the direction of the camera roll.
		/// </summary>
		int cameraRotationSign =  1;
		/// <summary>
		/// Guarded so that repeated lethal hits play the sound only once. Setting leaveWeapon makes
		/// the state machine lower the weapon.
		/// </summary>
		private void GoToDeadState()
		{
			if(deadState == false)
			{
				Debug.Log("WeAreDead");
				BasicFunctions.PlaySound(FirstPersonCamera.GetComponent<AudioSource>(),sound_weDead,0.4f);
				
				cameraRotationSign =  1;
				// Random.Range(0,100) returns 0..99, so values below 50 occur half the time.
				if(Random.Range(0,100) < 50)
				{
					cameraRotationSign = -1;
				}
				
				deadState = true;
				// LeaveWeapon lowers the weapon. It moves on to takeWeapon only once
				// GetCameraInZeroPosition is true again, which cannot happen in first person while
				// the death camera is offset.
				weaponState = WeaponState.leaveWeapon;
			}
		}
		
		//--------------------------------------------------
		//				GET DEAD STATE
		//--------------------------------------------------
		
		
		public bool GetDeadState()
		{
			return deadState;
		}
		
		//--------------------------------------------------
		//				GET CAMERA IN ZERO POSITION
		//--------------------------------------------------
		
		private bool GetCameraInZeroPosition()
		{
			// Third person is always treated as centred. In first person, firing, weapon switching
			// and aim rotation wait until the death camera has fully returned.
			if(ThirdPersonCameraEnabled)
			{
				return true;
			}

			// Exact comparison works because UpdateDead clamps both values to exactly 0.
			return(cameraYOffset == 0 &&
			   cameraRotation == 0);
		}
		
		//--------------------------------------------------
		//				UPDATE DEAD
		//--------------------------------------------------
		
		
		private void UpdateDead()
		{
			// While dead, the camera drops 4 units/s down to -1.61, which takes about 0.4 s, and
			// rolls 160°/s up to 80°, which takes 0.5 s. While alive it runs the reverse until
			// both are 0.
			if(deadState == true)
			{
				cameraYOffset -= 4*Time.deltaTime;
				// 0.0f - 1.61f is the lowest camera offset.
				if(cameraYOffset <= 0.0f - 1.61f)
				{
					cameraYOffset = 0.0f - 1.61f;
				}
				//-------------------------------------------
				cameraRotation += 160*Time.deltaTime;//
				if(cameraRotation >= 80.0f)
				{
					cameraRotation = 80.0f;
				}
			}
			else // Go Back to normal state
			{
				cameraYOffset += 4*Time.deltaTime;
				if(cameraYOffset >= 0.0f)
				{
					cameraYOffset = 0.0f;
				}
				//-------------------------------------------
				cameraRotation -= 160*Time.deltaTime;//
				if(cameraRotation <= 0.0f)
				{
					cameraRotation = 0.0f;
				}
			}
		}
		
		//--------------------------------------------------
		//				UPDATE CAMERA AND OTHER
		//--------------------------------------------------
		
		private void UpdateCameraAndOthers()
		{
			// The advance is scaled by deltaTime so the tremor lasts the same time at any frame
			// rate. UpdateUntilEnd receives 10000 units per second.
			cameraTremorSpline.UpdateUntilEnd(10000*Time.deltaTime);
			
			if(!ThirdPersonCameraEnabled)
			{
				// Only first person shakes the container; the third-person view keeps its
				// position.
				PlayerContainer.transform.localPosition = PlayerContainerBasePosition + tremorMultiplier*cameraTremorSpline.GetActualPoint();
			}
			
			if(GetDeadState())
			{
				// Each dead frame rebuilds the camera pose from its base position plus the Y drop
				// and a pure roll about local Z, so nothing builds up.
				FirstPersonCamera.transform.localPosition = cameraBasePosition + new Vector3(0,cameraYOffset,0);
				FirstPersonCamera.transform.localRotation = Quaternion.identity;
				FirstPersonCamera.transform.Rotate(new Vector3(0,0,cameraRotationSign*cameraRotation),Space.Self);
			}
			
			//--------------------------------------------------
			//				DEAD HANDLERS
			//--------------------------------------------------
			
			if(characterController)
			{
				// The movement controller is switched off while dead and back on once alive.
				characterController.enabled = !deadState;
			}
			// Recoil playback speed comes from the selected weapon, scaled by 4000 per second.
			splineForRecoilPosition.UpdateUntilEnd(GetActualWeaponRecoilSpeed()* 4000*Time.deltaTime);
			splineForRecoilRotation.UpdateUntilEnd(GetActualWeaponRecoilSpeed()* 4000*Time.deltaTime);
		}
		//--------------------------------------------------
		//				UPDATE DEBUG
		//--------------------------------------------------
		
		
		
		private void UpdateDebug()
		{
			
		}
		
		//--------------------------------------------------
		//				BASIC FIND OBJECTS
		//--------------------------------------------------
		
		private void FindSomeImportantObjects()
		{
			// Each lookup is done by child name. A missing child makes the following .gameObject
			// or .intensity access throw. This must run before CreateWeapons, the lights and the
			// animation code read these fields.
			characterController = GetComponent<RALNEVANFirstPersonController>();
			
			//--------------------------------------------------
			//				REFERENCES
			//--------------------------------------------------
			
			FirstPersonCamera = 	BasicFunctions.GetTransformInChildsByName(transform,"FirstPersonCamera").gameObject;
			PlayerContainer = 		BasicFunctions.GetTransformInChildsByName(transform,"PlayerContainer");
			PlayerAim = 			BasicFunctions.GetTransformInChildsByName(transform,"PlayerAim");
			MainMesh = 				BasicFunctions.GetTransformInChildsByName(transform,"MainMesh").gameObject;
			PlayerContainerBasePosition = PlayerContainer.transform.localPosition;
			cameraBasePosition = FirstPersonCamera.transform.localPosition;
			
			PlayerAimOriginalLocalPosition = PlayerAim.localPosition;
			
			// The weapon's raised height is the mesh's authored local Y. WeaponPosition starts
			// there, so the initial takeWeapon state reaches guard immediately.
			weaponBasePositionY = MainMesh.transform.localPosition.y;
			WeaponPosition = new Vector3(0,weaponBasePositionY,0);
			CharacterRigidBody = BasicFunctions.GetTransformInChildsByName(transform,"CharacterRigidBody").gameObject;
			
			WeaponBase_Bazooka = BasicFunctions.GetTransformInChildsByName(transform,"WeaponBase_Bazooka").gameObject;
			WeaponBase_MachineGun = BasicFunctions.GetTransformInChildsByName(transform,"WeaponBase_MachineGun").gameObject;
			WeaponBase_Rifle = BasicFunctions.GetTransformInChildsByName(transform,"WeaponBase_Rifle").gameObject;
			WeaponBase_BasicGun = BasicFunctions.GetTransformInChildsByName(transform,"WeaponBase_BasicGun").gameObject;
			WeaponBase_ShotGun = BasicFunctions.GetTransformInChildsByName(transform,"WeaponBase_ShotGun").gameObject;
			Bullet = BasicFunctions.GetTransformInChildsByName(transform,"Bullet").gameObject;
			// The flash object is found by the child name "Box001".
			FlashOne = BasicFunctions.GetTransformInChildsByName(transform,"Box001").gameObject;
			MeshToTexturize = BasicFunctions.GetTransformInChildsByName(transform,"HandsOK").gameObject;

			WeapongLight = BasicFunctions.GetTransformInChildsByName(transform,"WeapongLight").GetComponent<Light>();
			// The authored intensity is kept so that weaponLightIntensityMultiplier scales from it
			// each frame instead of from an already scaled value.
			baseWeapongLightIntensity = WeapongLight.intensity;
			spotlight = BasicFunctions.GetTransformInChildsByName(transform,"Spotlight").GetComponent<Light>();
			
			// Needs FirstPersonCamera, which is why it comes after that lookup.
			TestIfPostProcessAreAsignedToCamera();

			// The Animation is looked for on the mesh first and on this object second; it may
			// still end up null.
			meshAnimation = MainMesh.GetComponent<Animation>();
			if(meshAnimation == null)
			{
				meshAnimation = GetComponent<Animation>();
			}
		}

		/// <summary>
		/// The mesh's authored local rotation. HandleMainMeshMovement resets to it every frame
		/// before applying sway or recoil.
		/// </summary>
		Quaternion mainMeshBaseRotation = Quaternion.identity;
		Vector3 mainMeshActualRotation = Vector3.zero;
		Vector3 mainMeshTargetRotation = Vector3.zero;

		private void LoadMainMeshMovementHandle()
		{
			// Captured last in Start, after the lookups, so it records the mesh's rotation as
			// authored.
			mainMeshBaseRotation = MainMesh.transform.localRotation;
			mainMeshActualRotation = mainMeshTargetRotation;
		}

		#region mainMeshMovement

		/// <summary>
		/// Nudges the sway target when the joystick singleton exists: ±5 on Y for horizontal input
		/// and ±1 on X for vertical input. It only writes when input is non-zero, and the decay
		/// happens in HandleMainMeshMovement.
		/// </summary>
		private void CatchNewJoystickActions()
		{
			if(RALNEVANNewJoystick.Singleton)
			{
				if(RALNEVANNewJoystick.Singleton.JoystickInput.x < 0)
				{
					mainMeshTargetRotation.y = -5;
				}
				if(RALNEVANNewJoystick.Singleton.JoystickInput.x > 0)
				{
					mainMeshTargetRotation.y = 5;
				}
				if(RALNEVANNewJoystick.Singleton.JoystickInput.y > 0)
				{
					mainMeshTargetRotation.x = 1;
				}
				if(RALNEVANNewJoystick.Singleton.JoystickInput.y < 0)
				{
					mainMeshTargetRotation.x = -1;
				}
			}
		}

		/// <summary>
		/// Reads new joystick input, eases the sway, then rewrites the mesh rotation from its base
		/// each frame.
		/// </summary>
		private void HandleMainMeshMovement()
		{
			CatchNewJoystickActions();

			// Two-stage smoothing: the target decays toward zero while the actual value chases the
			// target, each at 9·deltaTime per frame. At 60 fps a target of 5 becomes 4.25 after
			// one frame.
			mainMeshTargetRotation = Vector3.Lerp(mainMeshTargetRotation,Vector3.zero,9*Time.deltaTime);

			mainMeshActualRotation = Vector3.Lerp(mainMeshActualRotation,mainMeshTargetRotation,9*Time.deltaTime);

			// Resetting first keeps the relative Rotate below from adding up across frames.
			MainMesh.transform.localRotation =  mainMeshBaseRotation;
			
			if(timeBeforeChangeAim <= 0.0f)
			{
				if(GetCameraInZeroPosition())
				{
					if(AimEnabled)
					{
						// Aiming replaces the rotation with the weapon's fixed aim angles, so sway
						// and recoil rotation do not apply while aiming.
						MainMesh.transform.localRotation =  Quaternion.Euler(GetActualWeaponAimRotation());
					}
					else
					{
						MainMesh.transform.Rotate(mainMeshActualRotation + splineForRecoilRotation.GetActualPoint());
					}
					// The controller's FOV kick is turned off on each frame that applies a mesh
					// rotation, so it does not fight the aim FOV.
					GetComponent<RALNEVANFirstPersonController>().m_UseFovKick = false;
				}
			}
			timeBeforeChangeAim -= Time.deltaTime;
		}

		#endregion
		//--------------------------------------------------
		//				WEAPON SELECTION
		//--------------------------------------------------

		private int selectedWeapon = 0;
		/// <summary>
		/// Cooldown after a scroll-wheel switch. It is reset to 0.5 s and counts down to zero.
		/// </summary>
		private float timerBetweenWeaponChange = 0.0f;
		
		/// <summary>
		/// Scrolling forward or backward steps through weaponList with wraparound. With 3 weapons,
		/// forward from 2 gives 0 and backward from 0 gives 2.
		/// </summary>
		private void HandleWeaponSelection()
		{
			if(Input.GetAxis("Mouse ScrollWheel") != 0 && timerBetweenWeaponChange <= 0.0f) //forward
			{
				timerBetweenWeaponChange = 0.5f;
				if(Input.GetAxis("Mouse ScrollWheel") > 0) //forward
				{
					selectedWeapon ++;
					if(selectedWeapon > weaponList.Count-1)
					{
						selectedWeapon = 0;
					}
					// Makes the current guard state pass through leaveWeapon, so the old weapon is
					// lowered and the new one raised with its own animation.
					haveToGoToGuardState = true;
				}
				else //backwards
				{
					selectedWeapon --;
					if(selectedWeapon < 0)
					{
						selectedWeapon = weaponList.Count-1;
					}
					haveToGoToGuardState = true;
				}
				BasicFunctions.ShowBasicMessage(GetSelectedWeaponName() + " SELECTED!",2);
			}
			timerBetweenWeaponChange -= Time.deltaTime;
			if(timerBetweenWeaponChange <= 0.0f)
			{
				timerBetweenWeaponChange = 0.0f;
			}
		}
		
		
		//--------------------------------------------------
		//				HANDLE WEAPON AIM
		//--------------------------------------------------
		
		private float timeBetweenAims = 0;
		private float timeBeforeChangeAim = 0;
		/// <summary>
		/// Found by the component type name "DepthOfField" on the camera. It stays null when no
		/// such component is present, and every use checks it.
		/// </summary>
		private MonoBehaviour depthOfFieldScatter = null;
		private bool aimEnabled = false;
		public bool AimEnabled
		{
			get
			{
				return aimEnabled;
			}
		}

		/// <summary>
		/// True exactly when the "ThirdPersonCharacter" child was found, through the Transform's
		/// boolean conversion.
		/// </summary>
		public bool ThirdPersonCameraEnabled
		{
			get
			{
				return ThirdPersonCharacter;
			}
		}
		
		public bool useNewAimSystem = false;
		private bool AIM_ALLOWED = true;
		
		private Vector3 GetActualWeaponAimOffset()
		{
			return weaponList[selectedWeapon].aimOffset;
		}
		
		private Vector3 GetActualWeaponAimRotation()
		{
			return weaponList[selectedWeapon].aimRotation;
		}
		
		private void HandleWeaponAim()
		{
			bool test = false;
			if(test && timeBetweenAims <= 0)
			{
				aimEnabled = !aimEnabled && AIM_ALLOWED;
				timeBetweenAims = 0.5f;
			}
			timeBetweenAims -= Time.deltaTime;
			
			// With aim off, the FOV rises back to defaultFov. If it starts above defaultFov it
			// snaps down to it in one frame, because of the >= clamp.
			if(AIM_ALLOWED)
			{
				Camera FpsCamera = FirstPersonCamera.GetComponent<Camera>();
				if(aimEnabled)
				{
					Vector3 aimOffset = GetActualWeaponAimOffset();
					
					// The offset is added to the stored original position, not to the current one,
					// so holding aim does not drift.
					PlayerAim.localPosition = PlayerAimOriginalLocalPosition + aimOffset;
					
					FpsCamera.fieldOfView -= aimSpeed*Time.deltaTime;
					// Clamps at the selected weapon's aimFOV. For example 40 with aimFOV 20
					// reaches the limit after 0.1 s at 200°/s.
					if(FpsCamera.fieldOfView <= GetSelectedWeaponFov())
					{
						FpsCamera.fieldOfView = GetSelectedWeaponFov();
					}
					
					EnableDepthOfFieldScatterIfItsPossible(true);
				}
				else
				{
					PlayerAim.localPosition = PlayerAimOriginalLocalPosition;

					// Rises at aimSpeed and is clamped to defaultFov.
					FpsCamera.fieldOfView += aimSpeed*Time.deltaTime;
					if(FpsCamera.fieldOfView >= defaultFov)
					{
						FpsCamera.fieldOfView = defaultFov;
					}
					
					EnableDepthOfFieldScatterIfItsPossible(false);
				}
			}
		}
		
		
		
		/// <summary>
		/// Searches only while the reference is null; Update calls this every frame, so a component
		/// added later is still picked up.
		/// </summary>
		private void TestIfPostProcessAreAsignedToCamera()
		{
			if(!depthOfFieldScatter)
			{
				// The lookup uses a type-name string, so the code needs no compile-time reference
				// to that type; the result is null when the cast fails.
				depthOfFieldScatter = FirstPersonCamera.GetComponent("DepthOfField") as MonoBehaviour;
			}
		}
		
		private void EnableDepthOfFieldScatterIfItsPossible(bool e)
		{
			if(depthOfFieldScatter != null)
			{
				depthOfFieldScatter.enabled = e;
			}
		}
		
		
		
		//--------------------------------------------------
		//				WEAPON LIGHT
		//--------------------------------------------------
		private Light WeapongLight;
		public float weaponLightIntensityMultiplier = 1.0f;
		private float baseWeapongLightIntensity = 1.0f;
		
		/// <summary>
		/// Starts the flash countdown: 0.05 s for bullets and grenades, 0.25 s for missiles.
		/// </summary>
		private void ShowLight(float time)
		{
			lightShowingCounter = time;
		}
		
		public bool weapongLightShadowsEnabled = false;
		
		/// <summary>
		/// Reparents the flash light to the current weapon's launch zone every frame, so it follows
		/// weapon switches, and zeroes its local position.
		/// </summary>
		private void UpdateLights()
		{
			// GetActualWeaponLaunchZone reads the selected weapon, so this also needs a non-empty
			// weapon list.
			WeapongLight.transform.parent = GetActualWeaponLaunchZone();
			WeapongLight.transform.localPosition = Vector3.zero;
			
			if(weapongLightShadowsEnabled)
			{
				WeapongLight.shadows = LightShadows.Hard;
			}
			else
			{
				WeapongLight.shadows = LightShadows.None;
			}
			WeapongLight.intensity = weaponLightIntensityMultiplier*baseWeapongLightIntensity;
			
			// The light is on while the countdown is positive. ShowLight(0.05f) lights about three
			// frames at 60 fps.
			WeapongLight.enabled = lightShowingCounter > 0.0f;
			
			lightShowingCounter -= Time.deltaTime;
			if(lightShowingCounter <= 0.0f)
			{
				lightShowingCounter = 0.0f;
			}
			
		}
		
		private float lightShowingCounter = 0;
		
		//--------------------------------------------------
		//				PROTECTIONS
		//--------------------------------------------------
		
	
		
		private void UpdateProtections()
		{
		}
		
		//--------------------------------------------------
		//				GET ACTUAL ANIMATION NAMES
		//--------------------------------------------------
		private const string MAIN_CHARACTER_WEAPONS_ANIMATION_PREFIX		= "Weapon_";
		/// <summary>
		/// Clip names are built as prefix + family + suffix, for example "Weapon_" + "Machinegun" +
		/// "Shoot". "Weapon_All" is the fallback clip.
		/// </summary>
		private const string MAIN_CHARACTER_WEAPONS_ANIMATION_ALL			= MAIN_CHARACTER_WEAPONS_ANIMATION_PREFIX + "All";
		private const string GUARD_ANIMATION_SUFIX							= "Guard";
		private const string SHOOT_ANIMATION_SUFIX							= "Shoot";
		
		private const string RIFLE_NAME										= "Rifle";
		private const string MACHINEGUN_NAME								= "Machinegun";
		private const string BAZOOKA_NAME									= "Bazooka";
		
		//--------------------------------------------------
		//				PLAY WEAPON SHOOT SOUND
		//--------------------------------------------------
		
		private void PlayWeaponShootSound()
		{
			// Hands the shot to the selected weapon's NewShoot.
			weaponList[selectedWeapon].NewShoot();
		}
		
		//--------------------------------------------------
		//				WEAPON MESH ANIMATOR
		//--------------------------------------------------
		
		
		private bool haveToGoToGuardState = false;
		/// <summary>
		/// Maps the weapon type to its guard state. Basic gun, shotgun, rifle and grenade launcher
		/// share rifle_guard; no weapon goes to leaveWeapon.
		/// </summary>
		private void GoToActualGuardState()
		{
			switch(weaponList[selectedWeapon].weaponType)
			{
				case GenericWeapon.WeaponType.basicGun:
					weaponState = WeaponState.rifle_guard;
					break;
				case GenericWeapon.WeaponType.shotgun:
					weaponState = WeaponState.rifle_guard;
					break;
				case GenericWeapon.WeaponType.rifle:
					weaponState = WeaponState.rifle_guard;
					break;
				case GenericWeapon.WeaponType.grenadeLauncher:
					weaponState = WeaponState.rifle_guard;
					break;
				case GenericWeapon.WeaponType.noWeapon:
					weaponState = WeaponState.leaveWeapon;
					break;
				case GenericWeapon.WeaponType.machinegun:
					weaponState = WeaponState.machinegun_guard;
					break;
				case GenericWeapon.WeaponType.bazooka:
					weaponState = WeaponState.bazooka_guard;
					break;
			}
		}
		
		/// <summary>
		/// Sets the animation family for the selected weapon together with the Guard suffix. No
		/// weapon uses the rifle family.
		/// </summary>
		private void GoToActualGuardAnimation()
		{
			switch(weaponList[selectedWeapon].weaponType)
			{
				case GenericWeapon.WeaponType.basicGun:
					actualAnimationName = RIFLE_NAME;
					break;
				case GenericWeapon.WeaponType.shotgun:
					actualAnimationName = RIFLE_NAME;
					break;
				case GenericWeapon.WeaponType.rifle:
					actualAnimationName = RIFLE_NAME;
					break;
				case GenericWeapon.WeaponType.grenadeLauncher:
					actualAnimationName = RIFLE_NAME;
					break;
				case GenericWeapon.WeaponType.noWeapon:
					actualAnimationName = RIFLE_NAME;
					break;
				case GenericWeapon.WeaponType.machinegun:
					actualAnimationName = MACHINEGUN_NAME;
					break;
				case GenericWeapon.WeaponType.bazooka:
					actualAnimationName = BAZOOKA_NAME;
					break;
			}
			actionSufix = GUARD_ANIMATION_SUFIX;
		}
		
		/// <summary>
		/// Raises the weapon at 9 units/s until it reaches its base height, then enters guard. From
		/// the lowered offset of -4 this takes about 0.44 s. Without ammo it skips the raise, and
		/// the guard state then sends it to leaveWeapon.
		/// </summary>
		private void TakeWeapon()
		{
			EnableOrDisableRenderers();
			
			GoToActualGuardAnimation();
			if(GetWeNeedAmmo())
			{
				GoToActualGuardState();
			}
			else
			{
				// Raising is scaled by deltaTime and clamped to the base height below.
				WeaponPosition.y += 9*Time.deltaTime;
				if(WeaponPosition.y >= weaponBasePositionY)
				{
					WeaponPosition.y = weaponBasePositionY;
					GoToActualGuardState();
				}
			}
		}
		
		
		
		/// <summary>
		/// In third person the weapon model is not shown through WeaponPosition, so 9999 units/s
		/// completes the lower in one frame and the state flow does not wait.
		/// </summary>
		private float GetHideLeaveWeaponSpeed()
		{
			if(ThirdPersonCameraEnabled)
			{
				return 9999;
			}
			return 9f;
		}
		
		
		/// <summary>
		/// Lowers the weapon to base + offset. Once it is there and the camera is centred, it
		/// clears the switch flag, picks the animation of the now-selected weapon and starts
		/// raising it.
		/// </summary>
		private void LeaveWeapon()
		{
			WeaponPosition.y -= GetHideLeaveWeaponSpeed()*Time.deltaTime;
			if(WeaponPosition.y <= weaponBasePositionY + weaponOffsetPositionY)
			{
				WeaponPosition.y = weaponBasePositionY + weaponOffsetPositionY;
				if(GetCameraInZeroPosition())
				{
					haveToGoToGuardState = false;
					
					// selectedWeapon may have changed while lowering, so the animation family is
					// chosen here and not when the switch began.
					GoToActualGuardAnimation();
					weaponState = WeaponState.takeWeapon;
				}
			}
		}
		
		/// <summary>
		/// Lowers the weapon without changing state; used when the weapon runs out of ammo.
		/// </summary>
		private void HideWeapon()
		{
			WeaponPosition.y -= GetHideLeaveWeaponSpeed()*Time.deltaTime;
			if(WeaponPosition.y <= weaponBasePositionY + weaponOffsetPositionY)
			{
				WeaponPosition.y = weaponBasePositionY + weaponOffsetPositionY;
			}
		}
		
		/// <summary>
		/// Returns whether the selected weapon is empty, lowering it by one step when it is.
		/// </summary>
		private bool HideWeaponIfWeNeedAmmo()
		{
			if(GetWeNeedAmmo())
			{
				HideWeapon();
				return true;
			}
			return false;
		}


		/// <summary>
		/// True while the left mouse button is held down, not only on the press frame.
		/// </summary>
		public bool GetWeWantAction()
		{
			if(Input.GetMouseButton(0))
				return true;

			return false;
		}
		
		
		/// <summary>
		/// Runs once per frame. It computes the fire request, advances one state, then builds the
		/// clip name and plays it at the speed the state chose. Dead players never fire, and a
		/// camera that is not centred blocks firing.
		/// </summary>
		private void UpdateWeaponStates()
		{
			// Becomes the clip speed: 1 in guard and take/leave states, and the weapon's
			// ShootSpeed while shooting.
			float weaponMultiplier = 1.0f;
			
			bool actionToPlay = false;
			// Holding fire with an empty weapon calls the ammo check, which may switch weapons and
			// show a message before the state is handled.
			if(GetWeWantAction())
			{
				if(GetDeadState() == false)
				{
					// This can change selectedWeapon and weaponState before the switch below runs.
					TestIfWeHaveAmmoToShowTheMessage();
					actionToPlay = GetCameraInZeroPosition();
				}
			}
			
			bool showDebugMesageInConsole = false;
			
			switch(weaponState)
			{
				case WeaponState.leaveWeapon:
					if(showDebugMesageInConsole)
					{
						Debug.Log("weaponState: leaveWeapon");
					}
					LeaveWeapon();
				break;
				//---------------------------
				case WeaponState.takeWeapon:
					if(showDebugMesageInConsole)
					{
						Debug.Log("weaponState: takeWeapon");
					}
					TakeWeapon();
				break;
				//---------------------------
				case WeaponState.rifle_guard:
					if(showDebugMesageInConsole)
					{
						Debug.Log("weaponState: rifle_guard");
					}
					
					actualAnimationName = RIFLE_NAME;
					actionSufix = GUARD_ANIMATION_SUFIX;
					// An empty weapon or a pending switch sends this state to leaveWeapon before
					// any shot.
					if(HideWeaponIfWeNeedAmmo())
					{
						weaponState = WeaponState.leaveWeapon;
					}
					else if(haveToGoToGuardState)
					{
						weaponState = WeaponState.leaveWeapon;
					}
					else
					{
						// The first rifle-family shot fires as this state is left, but only when
						// both recoil splines are idle.
						if(actionToPlay && GetWeNeedAmmo() == false 
						   && splineForRecoilPosition.EndState
						   && splineForRecoilRotation.EndState)
						{
							// A grenade launcher fires nothing on this transition; its first
							// grenade comes from RifleShoot on the next frame.
							if(GetGrenadeLauncherSelected())
							{
							}
							else
							{
								ShootSimpleBullets("rifle_guard");
							}
							weaponState = WeaponState.RifleShoot;
						}
					}
				break;
				//---------------------------
				case WeaponState.RifleShoot:
					if(showDebugMesageInConsole)
					{
						Debug.Log("weaponState: RifleShoot");
					}
					
					weaponMultiplier = GetShootSpeed();
					actualAnimationName = RIFLE_NAME;
					actionSufix = SHOOT_ANIMATION_SUFIX;
					
					if(HideWeaponIfWeNeedAmmo())
					{
						weaponState = WeaponState.leaveWeapon;
					}
					else
					{
						if(actionToPlay && GetWeNeedAmmo() == false)
						{
							// With recoil on, a shot needs both recoil splines idle and no clip
							// playing. The splines restart whenever these checks pass, which gives
							// the recoil motion for that shot.
							if(GetActualWeaponRecoilEnabled())
							{
								if(splineForRecoilPosition.EndState && splineForRecoilRotation.EndState && !GetMeshAnimationPlaying())
								{
									// Grenade launchers skip the ShootMinTime check here.
									if(counterBetweenShoots >= GetMinTimeBetweenShoots() || GetGrenadeLauncherSelected())
									{
										if(GetGrenadeLauncherSelected())
										{
											ShootGrenade("RifleShoot");
										}
										else
										{
											ShootSimpleBullets("RifleShoot");
										}
									}
									splineForRecoilPosition.Restart();
									splineForRecoilRotation.Restart();
								}
							}
							else
							{
								// Without recoil, the gates are the clip having stopped and the
								// minimum time between shots.
								if(!GetMeshAnimationPlaying() && counterBetweenShoots >= GetMinTimeBetweenShoots())
								{
									if(GetGrenadeLauncherSelected())
									{
										ShootGrenade("RifleShoot 2");
									}
									else
									{
										ShootSimpleBullets("RifleShoot 2");
									}
								}
							}
							// Grows while fire is held; each shot resets it to 0. With a
							// ShootMinTime of 0.1 at 60 fps, the next shot is allowed about six
							// frames later.
							counterBetweenShoots += Time.deltaTime;
						}
						else
						{
							// Releasing fire, or an empty weapon reaching this branch, stops the
							// clip and returns to guard.
							if(meshAnimation)
							{
								meshAnimation.Stop();
							}
							weaponState = WeaponState.rifle_guard;
						}
					}
				break;
				
				//---------------------------
				
				case WeaponState.machinegun_guard:
					if(showDebugMesageInConsole)
					{
						Debug.Log("weaponState: machinegun_guard");
					}
					
					actualAnimationName = MACHINEGUN_NAME;
					actionSufix = GUARD_ANIMATION_SUFIX;
					if(HideWeaponIfWeNeedAmmo())
					{
						weaponState = WeaponState.leaveWeapon;
					}
					else if(haveToGoToGuardState)
					{
						weaponState = WeaponState.leaveWeapon;
					}
					else
					{
						// Like the rifle, the machine gun fires its first shot as it leaves guard.
						if(actionToPlay && GetWeNeedAmmo() == false)
						{
							if(GetGrenadeLauncherSelected())
							{
								ShootGrenade("machinegun_guard");
							}
							else
							{
								ShootSimpleBullets("machinegun_guard");
							}
							weaponState = WeaponState.machinegun_shoot;
						}
					}
				break;
				//---------------------------
				case WeaponState.machinegun_shoot:
					if(showDebugMesageInConsole)
					{
						Debug.Log("weaponState: machinegun_shoot");
					}
					
					weaponMultiplier = GetShootSpeed();
					actualAnimationName = MACHINEGUN_NAME;
					actionSufix = SHOOT_ANIMATION_SUFIX;
					
					if(HideWeaponIfWeNeedAmmo())
					{
						weaponState = WeaponState.leaveWeapon;
					}
					else
					{
						if(actionToPlay && GetWeNeedAmmo() == false)
						{
							// The machine gun is limited only by ShootMinTime, not by clip
							// playback.
							if(counterBetweenShoots >= GetMinTimeBetweenShoots())
							{
								if(GetGrenadeLauncherSelected())
								{
									ShootGrenade("machinegun_shoot");
								}
								else
								{
									ShootSimpleBullets("machinegun_shoot");
								}
							}
							counterBetweenShoots += Time.deltaTime;
						}
						else
						{
							if(meshAnimation)
							{
								meshAnimation.Stop();
							}
							weaponState = WeaponState.machinegun_guard;
						}
					}
				break;
				
				
				//---------------------------
				
				case WeaponState.bazooka_guard:
					if(showDebugMesageInConsole)
					{
						Debug.Log("weaponState: bazooka_guard");
					}
					
					actualAnimationName = BAZOOKA_NAME;
					actionSufix = GUARD_ANIMATION_SUFIX;
					if(HideWeaponIfWeNeedAmmo())
					{
						weaponState = WeaponState.leaveWeapon;
					}
					else if(haveToGoToGuardState)
					{
						weaponState = WeaponState.leaveWeapon;
					}
					else
					{
						// Entering bazooka_shoot resets the launch delay and arms one missile. The
						// Shoot suffix is set here so the shoot clip starts playing at the end of
						// this frame.
						if(actionToPlay && GetWeNeedAmmo() == false)
						{
							counterBeforeShotingMisil = 0;
							misilHasToBeShooted = true;
							actualAnimationName = BAZOOKA_NAME;
							actionSufix = SHOOT_ANIMATION_SUFIX;
							weaponState = WeaponState.bazooka_shoot;
						}
					}
				break;
				//---------------------------
				case WeaponState.bazooka_shoot:
					if(showDebugMesageInConsole)
					{
						Debug.Log("weaponState: bazooka_shoot");
					}
					
					actualAnimationName = BAZOOKA_NAME;
					actionSufix = SHOOT_ANIMATION_SUFIX;
					if(GetWeNeedAmmo())
					{
						HideWeapon();
					}
					
					// The state lasts as long as the bazooka shoot clip plays. With no Animation
					// component the check is false, and the state returns to guard without firing.
					if(GetMeshAnimationPlaying(MAIN_CHARACTER_WEAPONS_ANIMATION_PREFIX + actualAnimationName + actionSufix))
					{
						// The missile leaves 0.35 s into the clip, once per shoot cycle, as
						// misilHasToBeShooted goes false.
						if(counterBeforeShotingMisil > 0.35f)
						{
							if(misilHasToBeShooted)
							{
								misilHasToBeShooted = false;
								ShootMisil();
							}
							// Before the launch the clip runs at speed 1; from then on it uses the
							// weapon's ShootSpeed.
							weaponMultiplier = GetShootSpeed();
						}
						counterBeforeShotingMisil += Time.deltaTime;
					}
					else
					{
						if(meshAnimation)
						{
							meshAnimation.Stop();
						}
						weaponState = WeaponState.bazooka_guard;
					}
				break;
			}
			// For example "Weapon_" + "Rifle" + "Guard" gives "Weapon_RifleGuard".
			string actualAnimationToPlayName = MAIN_CHARACTER_WEAPONS_ANIMATION_PREFIX + actualAnimationName + actionSufix;
			//------------
			
			bool applyMovingAnimationStop = WeaponPosition.y < weaponBasePositionY-1.0f;
			bool cameraNotInPositionCenter = !GetCameraInZeroPosition();
			// Catches a bazooka shoot clip still selected after the weapon changed to something
			// else.
			bool needAllAnimation = actualAnimationToPlayName == "Weapon_BazookaShoot" && !(GetActualWeapon().weaponType == GenericWeapon.WeaponType.bazooka);

			// Falls back to "Weapon_All" while the weapon is more than 1 unit below its base,
			// while the camera is off centre, on a bazooka mismatch, or once after OnEnable. With
			// a base Y of 0, a lowered Y of -1.5 selects it.
			if(applyMovingAnimationStop || cameraNotInPositionCenter || needAllAnimation || justEnabled)
			{
				justEnabled = false;
				actualAnimationToPlayName = MAIN_CHARACTER_WEAPONS_ANIMATION_ALL;
			}

			if(meshAnimation)
			{
				// Every composed name must exist as a clip on meshAnimation, because the indexer
				// result is used directly.
				meshAnimation[actualAnimationToPlayName].speed = weaponMultiplier;
				meshAnimation.Play(actualAnimationToPlayName);
				meshAnimation.Stop("Weapon_RifleGuard");
			}
		}
		
		private string actualAnimationName = RIFLE_NAME;
		private string actionSufix = GUARD_ANIMATION_SUFIX;
		bool justEnabled = true;
		/// <summary>
		/// Bone rotated in LateUpdate, after the Animator has posed it, so the upper body pitches
		/// with the camera.
		/// </summary>
		public Transform MainSpine;
		public bool MainSpineZRotation=false;
		/// <summary>
		/// Degree offsets added to the spine pitch, chosen by the movement state in CheckSpineIK.
		/// </summary>
		public float spineFixForForward = -21.0f;
		public float spineFixForRunning = -27.0f;
		public float spineFixForLateral = 0.0f;
		private Vector3 MainSpineRotation=Vector3.zero;
		private Quaternion MainSpineOriginalRotation;

		/// <summary>
		/// Null when the model child is missing; many steps read it as the third-person switch.
		/// </summary>
		Transform ThirdPersonCharacter;
		Transform ThirdPersonCharacterModel;
		Animator thirdPersonAnimator;

		RALNEVANFirstPersonController firstPersonController;
		/// <summary>
		/// When true, HandleAnimations plays the upper-body state name on the lower-body layer
		/// instead of crossfading locomotion.
		/// </summary>
		private bool alwaysPlayAnimations = false;
		private bool doingAnAttack = false;
		private bool receivingShoot = false;
		/// <summary>
		/// Selects Attack_1..3 while doingAnAttack is set; other values select none.
		/// </summary>
		private int strikeAnimationIndex = 0;
		/// <summary>
		/// Turns on HandleCulling's handling of the Animator culling mode.
		/// </summary>
		private bool actorAlwaysVissibleRenderer = true;

		
		/// <summary>
		/// Chosen every frame by UpdateThirdPersonCamera and HandleAnimations, then played on their
		/// Animator layers.
		/// </summary>
		private string downPartAnimationName = "";
		private string upPartAnimationName = "";
		
		
		
		/// <summary>
		/// Finds the model and its Animator when the child exists and adds an
		/// AnimatedModelEventReceiver to it. It must run before DisableAllShadows, which checks
		/// this field.
		/// </summary>
		private void LoadThirdPersonCamera()
		{
			downPartAnimationName = ANIMATION_IDLE_NORMAL;
			upPartAnimationName = ANIMATION_IDLE_NORMAL;

			ThirdPersonCharacter = BasicFunctions.GetTransformInChildsByName(transform,"ThirdPersonCharacter");
			firstPersonController = GetComponent<RALNEVANFirstPersonController>();

			if(ThirdPersonCharacter)
			{
				ThirdPersonCharacterModel = BasicFunctions.GetTransformInChildsByName(ThirdPersonCharacter,"Model");
				// AddComponent runs on each call, so this method belongs in Start only.
				ThirdPersonCharacter.gameObject.AddComponent<AnimatedModelEventReceiver>();
				thirdPersonAnimator = ThirdPersonCharacter.GetComponent<Animator>();

				BasicFunctions.DesactivateChildsRigidBody(ThirdPersonCharacter.transform);
			}
		}

		/// <summary>
		/// Always true here, so CheckSpineIK always takes the movement-based fix.
		/// </summary>
		bool GetWeaponInHands()
		{
			return true;
		}

		bool GetMovingStrafeLeft()
		{
			return firstPersonController.LastMovementVector.x < 0.0f;
		}

		bool GetMovingStrafeRight()
		{
			return firstPersonController.LastMovementVector.x > 0.0f;
		}

		bool GetMovingForward()
		{
			return firstPersonController.LastMovementVector.y > 0.0f;
		}

		bool GetMovingBackward()
		{
			return firstPersonController.LastMovementVector.y < 0.0f;
		}

		/// <summary>
		/// A forward component of 0.5 or more counts as running; for example 0.3 walks and 0.8
		/// runs.
		/// </summary>
		bool GetRunning()
		{
			return firstPersonController.LastMovementVector.y >= 0.5f;
		}
		
		/// <summary>
		/// While alive, later movement checks override earlier ones on the lower layer: strafe
		/// left, strafe right, run or forward, then backward. Input (-1, 1) ends as
		/// RunForwardNormal. The upper layer comes from the weapon type. The model is hidden while
		/// dead.
		/// </summary>
		private void UpdateThirdPersonCamera()
		{
			if(ThirdPersonCharacter)
			{
				if(GetDeadState())
				{
					ThirdPersonCharacter.gameObject.SetActive(false);
				}
				else
				{
					ThirdPersonCharacter.gameObject.SetActive(true);
					downPartAnimationName = ANIMATION_IDLE_NORMAL;
					upPartAnimationName = ANIMATION_IDLE_NORMAL;
					if(GetMovingStrafeLeft())
					{
						SetAnimationNameByLayer(DOWN_PART_LAYER,ANIMATION_WALKING_LEFT_NORMAL);
					}
					
					if(GetMovingStrafeRight())
					{
						SetAnimationNameByLayer(DOWN_PART_LAYER,ANIMATION_WALKING_RIGHT_NORMAL);
					}
					
					
					// Running wins over walking forward because GetRunning is checked first.
					if(GetRunning())
					{
						SetAnimationNameByLayer(DOWN_PART_LAYER,ANIMATION_RUNNING_FORWARD_NORMAL);
					}
					else
					{
						if(GetMovingForward())
						{
							SetAnimationNameByLayer(DOWN_PART_LAYER,ANIMATION_WALKING_FORWARD_NORMAL);
						}
					}
					
					if(GetMovingBackward())
					{
						SetAnimationNameByLayer(DOWN_PART_LAYER,ANIMATION_WALKING_BACKWARD_NORMAL);
					}
					
					// Shotgun, rifle, machine gun and grenade launcher share the rifle pose.
					switch (GetActualWeapon().weaponType)
					{
						case GenericWeapon.WeaponType.basicGun:
						SetAnimationNameByLayer(UP_PART_LAYER,ANIMATION_PISTOL_ARMED);
						break;
						
						case GenericWeapon.WeaponType.shotgun:
						SetAnimationNameByLayer(UP_PART_LAYER,ANIMATION_RIFLE_ARMED);
						break;
						
						case GenericWeapon.WeaponType.rifle:
						SetAnimationNameByLayer(UP_PART_LAYER,ANIMATION_RIFLE_ARMED);
						break;
						case GenericWeapon.WeaponType.machinegun:
						SetAnimationNameByLayer(UP_PART_LAYER,ANIMATION_RIFLE_ARMED);
						break;
						case GenericWeapon.WeaponType.grenadeLauncher:
						SetAnimationNameByLayer(UP_PART_LAYER,ANIMATION_RIFLE_ARMED);
						break;
						
						case GenericWeapon.WeaponType.bazooka:
						SetAnimationNameByLayer(UP_PART_LAYER,ANIMATION_BAZOOKA_ARMED);
						break;
						
						case GenericWeapon.WeaponType.noWeapon:
						if(GetRunning())
						{
							SetAnimationNameByLayer(UP_PART_LAYER,ANIMATION_RUNNING_FORWARD_NORMAL);
						}
						else
						{
							SetAnimationNameByLayer(UP_PART_LAYER,ANIMATION_IDLE_NORMAL);
						}
						break;
					}
					
					HandleAnimations();
				}
			}
		}

		/// <summary>
		/// Runs after the Animator has evaluated the pose, so the spine rotation is applied on top
		/// of the animated pose.
		/// </summary>
		void LateUpdate()
		{
			if(ThirdPersonCameraEnabled)
			{
				CheckSpineIK();
			}
		}

		/// <summary>
		/// Spine pitch is the negated camera pitch plus a fix. For example, camera pitch 10 while
		/// strafing with the default fixes gives -10 + 0 = -10, and walking forward gives -10 - 21
		/// = -31.
		/// </summary>
		void CheckSpineIK()
		{
			if(!GetDeadState())
			{
				if(!AIEnabled)
				{
					if(MainSpine)
					{
						if(MainSpineZRotation)
						{
							// The camera pitch goes on Z or X, depending on how the rig's spine
							// bone is oriented.
							MainSpineRotation.z = -firstPersonController.GetMouseLook().CameraRotation.x;
						}
						else
						{
							MainSpineRotation.x = -firstPersonController.GetMouseLook().CameraRotation.x;
						}
						Vector3 actualMainSpineRotation = MainSpineRotation;
						
						// Backward movement and standing still keep the forward fix; strafing uses
						// the lateral fix; running forward uses the running fix.
						float fixForForward = spineFixForForward;
						
						if(GetWeaponInHands())
						{
							if(GetMovingBackward() || GetMovingBackward())
							{
								fixForForward = spineFixForForward;
							}
							else
							{
								if(GetMovingStrafeLeft() || GetMovingStrafeRight())
								{
									fixForForward = spineFixForLateral;
								}
								else
								{
									if(GetRunning())
									{
										fixForForward = spineFixForRunning;
									}
								}
							}
						}
						if(MainSpineZRotation)
						{
							actualMainSpineRotation.z += fixForForward;
						}
						else
						{
							actualMainSpineRotation.x += fixForForward;
						}
						// Rotate is relative, so this relies on the Animator rewriting the bone
						// before each LateUpdate; otherwise the rotation would build up.
						MainSpine.Rotate(actualMainSpineRotation);
					}
				}
			}
		}
		
		/// <summary>
		/// Layers other than the two constants are ignored.
		/// </summary>
		private void SetAnimationNameByLayer(int layer, string name)
		{
			switch(layer)
			{
				case DOWN_PART_LAYER:
					downPartAnimationName = name;
					break;
				case UP_PART_LAYER:
					upPartAnimationName = name;
					break;
			}
		}
		
		/// <summary>
		/// These strings must match state names in the model's Animator controller exactly.
		/// </summary>
		private string ANIMATION_ATTACK_1 = "Attack_1";
		private string ANIMATION_ATTACK_2 = "Attack_2";
		private string ANIMATION_ATTACK_3 = "Attack_3";
		private string ANIMATION_RECEIVING_HIT = "ReceiveHit";
		
		private string ANIMATION_IDLE_NORMAL = "IdleNormal";
		private string ANIMATION_WALKING_FORWARD_NORMAL = "WalkForwardNormal";
		private string ANIMATION_WALKING_BACKWARD_NORMAL = "WalkBackwardNormal";
		private string ANIMATION_WALKING_LEFT_NORMAL = "WalkStrafeLeft";
		private string ANIMATION_WALKING_RIGHT_NORMAL = "WalkStrafeRight";
		private string ANIMATION_RUNNING_FORWARD_NORMAL = "RunForwardNormal";
		
		//----------------------------------------------
		//			armed
		
		private string ANIMATION_PISTOL_ARMED = "PistolArmed";
		private string ANIMATION_RIFLE_ARMED = "RifleArmed";
		private string ANIMATION_BAZOOKA_ARMED = "BazookaArmed";
		
		
		private string ANIMATION_JUMPING = "Jump";
		
		
		
		//----------------------------------------------
		//			normal
		public float AnimationSpeed
		{
			get
			{
				return animationSpeed;
			}
			set
			{
				animationSpeed = value;
			}
		}
		//----------------------------------------------
		
		private float transitionDuration = 0.1f;
		/// <summary>
		/// Passed to CrossFade as the normalized start time of the target state.
		/// </summary>
		private float normalizedTime = 1.0f;
		private float animationSpeed = 1.0f;
		/// <summary>
		/// Limits how many frames in a row AlwaysAnimate can be forced: 4 at first, 1 after any
		/// frame that takes the else branch.
		/// </summary>
		private int cullingProtectionCounter = 4;
		/// <summary>
		/// While dead and the model is off screen, the Animator keeps animating until the counter
		/// runs out; all other frames set CullCompletely and reset the counter to 1.
		/// </summary>
		private void HandleCulling()
		{
			if(actorAlwaysVissibleRenderer)
			{
				if(ThirdPersonCharacterModel)
				{

					if(GetDeadState() && !ThirdPersonCharacterModel.GetComponent<Renderer>().isVisible && cullingProtectionCounter > 0)
					{
						cullingProtectionCounter --;
						thirdPersonAnimator.cullingMode = AnimatorCullingMode.AlwaysAnimate;
					}
					else
					{
						cullingProtectionCounter = 1;
						thirdPersonAnimator.cullingMode = AnimatorCullingMode.CullCompletely;
					}
				}
			}
			
			
		}
		
		/// <summary>
		/// Layers one-shot overrides (hit reaction, jump, attacks) on top of the locomotion and
		/// weapon names chosen earlier, then drives both Animator layers. Root motion is turned off
		/// so the controller alone moves the body.
		/// </summary>
		private void HandleAnimations()
		{
			// The Animator is disabled while dead.
			thirdPersonAnimator.applyRootMotion = false;
			thirdPersonAnimator.enabled = !GetDeadState();
			
			HandleCulling();
			
			// Later overrides win: an attack in progress replaces the hit reaction on the upper
			// layer.
			if(receivingShoot)
			{
				SetAnimationNameByLayer(UP_PART_LAYER,ANIMATION_RECEIVING_HIT);
			}
			
			if(characterController.IsJumping)
			{
				SetAnimationNameByLayer(DOWN_PART_LAYER,ANIMATION_JUMPING);
			}
			
			if(doingAnAttack)
			{
				switch(strikeAnimationIndex)
				{
					case 0:
					SetAnimationNameByLayer(UP_PART_LAYER,ANIMATION_ATTACK_1);
					break;
					case 1:
					SetAnimationNameByLayer(UP_PART_LAYER,ANIMATION_ATTACK_2);
					break;
					case 2:
					SetAnimationNameByLayer(UP_PART_LAYER,ANIMATION_ATTACK_3);
					break;
				}
			}
			
			thirdPersonAnimator.speed = animationSpeed;
			AnimatorStateInfo state = thirdPersonAnimator.GetCurrentAnimatorStateInfo(DOWN_PART_LAYER);
			// The lower layer is crossfaded only when it is not already transitioning and not
			// already in the wanted state, so a new crossfade does not restart a blend every
			// frame.
			if(!thirdPersonAnimator.IsInTransition(DOWN_PART_LAYER))
			{
				if(alwaysPlayAnimations)
				{
					thirdPersonAnimator.Play(upPartAnimationName,DOWN_PART_LAYER);
				}
				else
				{
					if(!state.IsName(downPartAnimationName))
					{
						thirdPersonAnimator.CrossFade(downPartAnimationName,transitionDuration,DOWN_PART_LAYER,normalizedTime);
					}
				}
			}
			
			AnimatorStateInfo state1 = thirdPersonAnimator.GetCurrentAnimatorStateInfo(UP_PART_LAYER);
			bool upAnimationChange = true;
			if(upAnimationChange || alwaysPlayAnimations || doingAnAttack || receivingShoot)
			{
				
				
				// Once the upper-layer state passes 99 % of its normalized time, the attack and
				// hit flags clear, and the next frame falls back to the weapon or idle pose.
				if(state1.normalizedTime > 0.99f)
				{
					doingAnAttack = false;
					receivingShoot = false;
				}
				thirdPersonAnimator.Play(upPartAnimationName,UP_PART_LAYER);
			}
			else
			{
				if(!thirdPersonAnimator.IsInTransition(UP_PART_LAYER))
				{
					if(!state1.IsName(upPartAnimationName))
					{
						thirdPersonAnimator.CrossFade(upPartAnimationName,transitionDuration,UP_PART_LAYER,normalizedTime);
					}
				}
			}
		}
		
		
		//--------------------------------------------------
		//				CREATE WEAPONS
		//--------------------------------------------------
		
		public List<GenericWeapon> weaponPrefabList = new List<GenericWeapon>();
		/// <summary>
		/// Instances in prefab order; selectedWeapon indexes this list.
		/// </summary>
		private List<GenericWeapon> weaponList = new List<GenericWeapon>();
		
		/// <summary>
		/// Clears the placeholder meshes so only instantiated weapons render, then instantiates
		/// each prefab and parents it to a container or base by type. It needs the WeaponBase
		/// lookups to have run first.
		/// </summary>
		private void CreateWeapons()
		{
			WeaponBase_BasicGun.GetComponent<MeshFilter>().sharedMesh	= null;
			WeaponBase_ShotGun.GetComponent<MeshFilter>().sharedMesh 	= null;
			WeaponBase_Rifle.GetComponent<SkinnedMeshRenderer>().sharedMesh	= null;
			WeaponBase_MachineGun.GetComponent<SkinnedMeshRenderer>().sharedMesh	= null;
			WeaponBase_Bazooka.GetComponent<SkinnedMeshRenderer>().sharedMesh	= null;

			Transform riffleWeaponsContainer = BasicFunctions.GetTransformInChildsByName(transform,"RifleType_Container");
			Transform machineGunWeaponsContainer = BasicFunctions.GetTransformInChildsByName(transform,"MachineGunType_Container");
			Transform bazookaWeaponsContainer = BasicFunctions.GetTransformInChildsByName(transform,"BazookaType_Container");
			
			for(int a=0;a<weaponPrefabList.Count;a++)
			{
				// The clone is renamed to the prefab's name, dropping the "(Clone)" suffix Unity
				// adds.
				GenericWeapon s = Instantiate(weaponPrefabList[a]);
				s.name = weaponPrefabList[a].name;
				
				switch(s.weaponType)
				{
					case GenericWeapon.WeaponType.basicGun:
						s.transform.parent = WeaponBase_BasicGun.transform;
						break;
					case GenericWeapon.WeaponType.shotgun:
						s.transform.parent = WeaponBase_ShotGun.transform;
						break;
					case GenericWeapon.WeaponType.rifle:
						s.transform.parent = riffleWeaponsContainer.transform;
						break;
					case GenericWeapon.WeaponType.grenadeLauncher:
						s.transform.parent = riffleWeaponsContainer.transform;
						break;
					case GenericWeapon.WeaponType.noWeapon:
						s.transform.parent = riffleWeaponsContainer.transform;
						break;
					case GenericWeapon.WeaponType.machinegun:
						s.transform.parent = machineGunWeaponsContainer.transform;
						break;
					case GenericWeapon.WeaponType.bazooka:
						s.transform.parent = bazookaWeaponsContainer.transform;
						break;
				}

				// Resets the local transform so each weapon sits at its parent's origin with unit
				// scale.
				s.transform.localScale = Vector3.one;
				s.transform.localPosition = Vector3.zero;
				s.transform.localRotation = Quaternion.identity;
	
				weaponList.Add(s);
				
			}
		}
		
		//--------------------------------------------------
		//				SPOTLIGHT
		//--------------------------------------------------
		
		
		private Light spotlight;
		
		private void HandleSpotlight()
		{
			// The E key or releasing the "SpotLight" input button flips the spotlight.
			if(Input.GetKeyDown(KeyCode.E) || RALNEVAN.SpecialInput.RALNEVANCrossPlatformInputManager.GetButtonUp("SpotLight"))
			{
				SetSpotLightState(!spotlight.enabled);
			}
		}
		
		public void SetSpotLightState(bool sps)
		{
			spotlight.enabled = sps;
		}
		
		
		//--------------------------------------------------
		//				BULLET TIME
		//--------------------------------------------------
		
		private	bool 	bulletTimeEnabled = false;
		/// <summary>
		/// Kept within 0..100: drained while bullet time is on and refilled after a 9 s pause.
		/// </summary>
		private float 	bulletTimePower = 100.0f;
		private float 	timeBeforeReloadingBulletTime = 9.0f;
		
		
		/// <summary>
		/// Q or the "BulletTime" button toggles bullet time. It turns off when the power is empty
		/// or the player is dead. Time.deltaTime is scaled, so at timeScale 0.5 the drain of 50 per
		/// game second is 25 per real second, and a full bar lasts 8 real seconds. Refilling runs
		/// at 20/s, so 0 to 100 takes 5 s.
		/// </summary>
		private void HandleBulletTime()
		{
			if(Input.GetKeyDown(KeyCode.Q) || RALNEVAN.SpecialInput.RALNEVANCrossPlatformInputManager.GetButtonUp("BulletTime"))
			{
				bulletTimeEnabled = !bulletTimeEnabled;
			}
			
			float time = 1.0f;
			if(bulletTimePower <= 0)
			{
				bulletTimePower = 0;
				bulletTimeEnabled = false;
			}
			if(GetDeadState())
			{
				bulletTimeEnabled = false;
			}
			if(bulletTimeEnabled)
			{
				// Half-speed game time.
				time = 0.5f;
				bulletTimePower -= 50*Time.deltaTime;
				
				timeBeforeReloadingBulletTime = 9.0f;
			}
			else
			{
				// The refill starts only after 9 s without bullet time; each active frame resets
				// that wait.
				if(timeBeforeReloadingBulletTime <= 0.0f)
				{
					timeBeforeReloadingBulletTime = 0.0f;
					bulletTimePower += 20*Time.deltaTime;
					if(bulletTimePower > 100)
					{
						bulletTimePower = 100;
					}
				}
				timeBeforeReloadingBulletTime -= Time.deltaTime;
			}
			
			// fixedDeltaTime is scaled with timeScale: 0.02 × 0.5 = 0.01 keeps physics at 50 steps
			// per real second. This is written every unpaused frame, so it also restores normal
			// time after a pause.
			Time.timeScale = time;
			Time.fixedDeltaTime = 0.02f*time;
		}
		
		public bool GetBulletTimeEnabled()
		{
			return bulletTimeEnabled;
		}
		
		public float GetBulletTimePower()
		{
			return bulletTimePower;
		}
		
		//--------------------------------------------------
		//				CREATE MISIL
		//--------------------------------------------------
		
		public GameObject genericMisil;
		
		/// <summary>
		/// Missile pool of GenericMisil.MAX_MISIL_NUMBER inactive instances, reused through
		/// GetIsWorking.
		/// </summary>
		private List<GameObject> misilList = new List<GameObject>();
		
		/// <summary>
		/// Clones start inactive under misilsContainer, so CreateContainers must run first.
		/// </summary>
		private void CreateMisils()
		{
			for(int a=0;a<GenericMisil.MAX_MISIL_NUMBER;a++)
			{
				GameObject misil = Instantiate(genericMisil);
				misil.transform.parent = misilsContainer.transform;
				misil.transform.gameObject.SetActive(false);
				misil.name = genericMisil.name;
				misilList.Add(misil);
			}
		}
		
		private bool misilHasToBeShooted = true;
		
		/// <summary>
		/// Reads the empty state before reloading, since after Reload it would read false. If the
		/// weapon was empty it is raised again through takeWeapon.
		/// </summary>
		public void ReloadAllWeapons()
		{
			BasicFunctions.ShowBasicMessage("ALL WEAPONS REALOADED!",2);
			
			// Only the selected weapon's empty state decides whether the raise is restarted.
			bool needToGoToGuardState = GetWeNeedAmmo();
			for(int a=0;a<weaponList.Count;a++)
			{
				weaponList[a].Reload();
			}
			if(needToGoToGuardState)
			{
				GoToActualGuardAnimation();
				weaponState = WeaponState.takeWeapon;
			}
		}

		/// <summary>
		/// Normal cycle: takeWeapon → a guard state → its shoot state → back to guard. Any guard
		/// state goes to leaveWeapon on empty ammo or a pending switch, and leaveWeapon leads to
		/// takeWeapon.
		/// </summary>
		private enum WeaponState
		{
			leaveWeapon,
			takeWeapon,
			
			rifle_guard,
			RifleShoot,
			
			machinegun_guard,
			machinegun_shoot,
			
			bazooka_guard,
			bazooka_shoot
		}
		
		/// <summary>
		/// Starts by raising the weapon.
		/// </summary>
		private WeaponState weaponState = WeaponState.takeWeapon;
		
		/// <summary>
		/// Lowered height relative to the base: base + (-4).
		/// </summary>
		private float weaponOffsetPositionY = -4.0f;
		private float weaponBasePositionY = 0.0f;
		/// <summary>
		/// Only its Y changes, through the take, leave and hide steps; UpdateMainMeshLocalPosition
		/// uses it as the mesh position.
		/// </summary>
		private Vector3 WeaponPosition;
		/// <summary>
		/// Time since the last shot while fire is held, compared with ShootMinTime.
		/// </summary>
		private float counterBetweenShoots = 0.0f;
		private float counterBeforeShotingMisil = 0.0f;
		


		
		//--------------------------------------------------
		//				RELOAD ALL
		//--------------------------------------------------
		
		
		public void ReloadAKTypeWeapons()
		{
			BasicFunctions.ShowBasicMessage("RIFLE TYPE REALOADED!",2);
			// Matches the rifle type only; grenade launchers have their own reload method.
			for(int a=0;a<weaponList.Count;a++)
			{
				if(weaponList[a].weaponType == GenericWeapon.WeaponType.rifle)
				{
					weaponList[a].Reload();
				}
			}
		}
		public void ReloadGrenadeLauncherTypeWeapons()
		{
			BasicFunctions.ShowBasicMessage("GRENADE LAUNCHER TYPE REALOADED!",2);
			for(int a=0;a<weaponList.Count;a++)
			{
				if(weaponList[a].weaponType == GenericWeapon.WeaponType.grenadeLauncher)
				{
					weaponList[a].Reload();
				}
			}
		}
		public void ReloadBasicGunTypeWeapons()
		{
			BasicFunctions.ShowBasicMessage("BASIC GUN TYPE REALOADED!",2);
			for(int a=0;a<weaponList.Count;a++)
			{
				if(weaponList[a].weaponType == GenericWeapon.WeaponType.basicGun)
				{
					weaponList[a].Reload();
				}
			}
		}
		public void ReloadShotGunTypeWeapons()
		{
			BasicFunctions.ShowBasicMessage("SHOTGUN TYPE REALOADED!",2);
			for(int a=0;a<weaponList.Count;a++)
			{
				if(weaponList[a].weaponType == GenericWeapon.WeaponType.shotgun)
				{
					weaponList[a].Reload();
				}
			}
		}
		
		public void ReloadMachineGunTypeWeapons()
		{
			BasicFunctions.ShowBasicMessage("MACHINEGUN TYPE REALOADED!",2);
			for(int a=0;a<weaponList.Count;a++)
			{
				if(weaponList[a].weaponType == GenericWeapon.WeaponType.machinegun)
				{
					weaponList[a].Reload();
				}
			}
		}
		
		public void ReloadBazookaTypeWeapons()
		{
			BasicFunctions.ShowBasicMessage("BAZOOKA TYPE REALOADED!",2);
			for(int a=0;a<weaponList.Count;a++)
			{
				if(weaponList[a].weaponType == GenericWeapon.WeaponType.bazooka)
				{
					weaponList[a].Reload();
				}
			}
		}
		
		/// <summary>
		/// Each bazooka-type weapon gets ReloadOne, not a full reload.
		/// </summary>
		public void AddANewMisilToBazookaTypeWeapons()
		{
			BasicFunctions.ShowBasicMessage("NEW MISIL REALOADED!",2);
			for(int a=0;a<weaponList.Count;a++)
			{
				if(weaponList[a].weaponType == GenericWeapon.WeaponType.bazooka)
				{
					weaponList[a].ReloadOne();
				}
			}
		}
		
		//--------------------------------------------------
		//				GET SELECTED WEAPON NAME
		//--------------------------------------------------
		
		private string GetSelectedWeaponName()
		{
			return weaponList[selectedWeapon].weaponName;
		}
		
		
		//--------------------------------------------------
		//				GET EMPTY BULLETS
		//--------------------------------------------------
		
		
		private bool GetWeNeedAmmo()
		{
			// Ammo state lives on the selected GenericWeapon; this class only asks it.
			return weaponList[selectedWeapon].GetWeNeedAmmo();
		}
		
		private void DecreaseActualWeaponActualBullets(string zone)
		{
			// After the decrement, an emptied weapon starts an automatic switch attempt right
			// away.
			weaponList[selectedWeapon].DecreaseActualWeaponActualBullets("DecreaseActualWeaponActualBullets in " + zone);
			TestIfWeHaveAmmoToShowTheMessage();
		}
		
		public int GetActualWeaponActualBullets()
		{
			return weaponList[selectedWeapon].ActualBullets;
		}
		
		public int GetActualWeaponBulletsPerShoot()
		{
			return weaponList[selectedWeapon].BulletsPerShoot;
		}
		
		public int GetActualWeaponMaxBullets()
		{
			return weaponList[selectedWeapon].MaxBullets;
		}
		
		private float GetActualWeaponDamage()
		{
			return weaponList[selectedWeapon].Damage;
		}
		
		public bool GetActualWeaponRecoilEnabled()
		{
			return weaponList[selectedWeapon].RecoilEnabled;
		}
		
		public float GetActualWeaponRecoilSpeed()
		{
			return weaponList[selectedWeapon].RecoilSpeed;
		}
		
		public Transform GetActualWeaponLaunchZone()
		{
			return weaponList[selectedWeapon].LaunchZone;
		}
		
		private float GetSelectedWeaponFov()
		{
			return weaponList[selectedWeapon].aimFOV;
		}
		
		private GenericWeapon GetActualWeapon()
		{
			return weaponList[selectedWeapon];
		}
		
		public float GetActualWeaponDispersion()
		{
			return weaponList[selectedWeapon].Dispersion;
		}
		
		private float GetMinTimeBetweenShoots()
		{
			
			return weaponList[selectedWeapon].ShootMinTime;
		}
		
		private float GetShootSpeed()
		{
			return weaponList[selectedWeapon].ShootSpeed;
		}
		
		//--------------------------------------------------
		//				TRY TO CHANGE WEAPON
		//--------------------------------------------------
		
		
		private void TryToChangeWeapon()
		{
			// Steps forward with wraparound, at most 2 × Count times, and stops at the first
			// weapon with ammo. If none has ammo, the old index is restored. Either way the weapon
			// is lowered and raised. With 3 weapons where 0 and 1 are empty and 2 is loaded,
			// starting at 0 it lands on 2 after two steps.
			int oldSelectedWeapon = selectedWeapon;
			int tries = 0;
			while(tries < 2*weaponList.Count)
			{
				tries ++;
				selectedWeapon ++;
				if(selectedWeapon > weaponList.Count-1)
				{
					selectedWeapon = 0;
				}
				
				//--------------------------------------------
				
				if(!GetWeNeedAmmo())
				{
					// A value far above the limit ends the loop at once.
					tries = 9999;
				}
				
				//--------------------------------------------
			}	
			// The index is restored only when even the last weapon tried is empty.
			if(GetWeNeedAmmo())
			{
				selectedWeapon = oldSelectedWeapon;
			}
			haveToGoToGuardState = true;
			weaponState = WeaponState.leaveWeapon;
		}
		
		
		/// <summary>
		/// Called after every shot and while fire is held. The message appears whenever the
		/// selected weapon was empty, even when the switch then finds another weapon.
		/// </summary>
		private void TestIfWeHaveAmmoToShowTheMessage()
		{
			if(GetWeNeedAmmo())
			{
				TryToChangeWeapon();
				BasicFunctions.ShowBasicMessage("YOU NEED AMMO!",2);
			}
		}

		#region shootMisil
		
		/// <summary>
		/// Takes the first missile in the pool whose GetIsWorking is false and launches it 0.5
		/// units in front of the launch zone, along the zone's forward axis. If every missile is
		/// busy, none is launched, but the sound still plays and ammo still drops.
		/// </summary>
		private void ShootMisil()
		{
			PlayWeaponShootSound();
			GameObject handle = null;
			for(int b=0;b<misilList.Count;b++)
			{
				// A linear search over the pool; the first free missile in list order is used.
				if(!misilList[b].GetComponent<GenericMisil>().GetIsWorking())
				{
					handle = misilList[b];
					break;
				}
			}
			
			// The flash and the activation happen only when a free missile exists.
			if(handle != null)
			{
				ShowLight(0.25f);
				
				handle.SetActive(true);
				handle.GetComponent<GenericMisil>().ThrowMisil(this, GetActualWeapon(), GetActualWeaponLaunchZone().transform.position + 0.5f*GetActualWeaponLaunchZone().transform.forward, GetActualWeaponLaunchZone().transform.rotation, GetActualWeaponLaunchZone().transform.forward);
			}
			
			// Ammo is reduced once per missile shot.
			DecreaseActualWeaponActualBullets("ShootMisil");
		}
		#endregion
		
		
		/// <summary>
		/// Colliders with DecalAndParticleType get a particle effect for the hit. Other surfaces
		/// get a spark and a decal. Each effect is skipped when its singleton does not exist.
		/// </summary>
		public void CatchBulletHit(RaycastHit hit)
		{
			if(hit.collider.gameObject.GetComponent<DecalAndParticleType>())
			{
				if(ParticleHandler.Singleton)
				{
					ParticleHandler.Singleton.AddParticle(hit);
				}
			}
			else
			{
				if(ParticleHandler.Singleton)
				{
					ParticleHandler.Singleton.NewSpark(hit.point,hit.normal);
				}
				if(DecalHandler.Singleton)
				{
					DecalHandler.Singleton.AddDecal(hit);
				}
			}
		}


		//--------------------------------------------------
		//				PHY GRENADE CREATION
		//--------------------------------------------------
		
		private List<GenericPhyGrenade> phyGrenadeList = new List<GenericPhyGrenade>();
		/// <summary>
		/// Next pool slot to launch, cycling through the list.
		/// </summary>
		private int actualPhyGrenadeIndex = 0;
		
		/// <summary>
		/// Builds a fixed pool of 9 inactive grenades under a shared "PHY_GRENADES" container.
		/// </summary>
		private void CreatePhyGrenades()
		{
			GameObject container = BasicFunctions.CreateContainerIfNotExists("PHY_GRENADES");
			
			for(int a = 0; a < 9; a++)
			{
				GenericPhyGrenade newGrenade = Instantiate(genericGrenade).GetComponent<GenericPhyGrenade>();
				newGrenade.name = genericGrenade.name;
				newGrenade.transform.parent = container.transform;
				newGrenade.gameObject.SetActive(false);
				phyGrenadeList.Add(newGrenade);
			}	
		}
		
		/// <summary>
		/// Launches count grenades round-robin from the pool. Slots whose object was destroyed are
		/// logged and skipped, but the index still advances. With a pool of 9, index 8 and 2
		/// grenades per shot, slots 8 and 0 are used and the index ends at 1.
		/// </summary>
		private void ShootNewPhyGrenade(MainCharacter shooter, int numberOfGrenadesOfTheShoot, string zone)
		{
			for(int a=0;a<numberOfGrenadesOfTheShoot;a++)
			{
				GenericPhyGrenade actualGrenadeHandle = phyGrenadeList[actualPhyGrenadeIndex];
				
				if(actualGrenadeHandle && actualGrenadeHandle.gameObject)
				{
					actualGrenadeHandle.gameObject.SetActive(true);
					
					actualGrenadeHandle.LaunchGrenade(this, GetActualWeapon());
				}
				else
				{
					Debug.Log("NOTE -> phy grenade already destroyed -> actualPhyGrenadeIndex: " + actualPhyGrenadeIndex);
				}
				// Wraps to the start, so a grenade still in flight can be relaunched.
				actualPhyGrenadeIndex++;
				if(actualPhyGrenadeIndex >= phyGrenadeList.Count)
				{
					actualPhyGrenadeIndex = 0;
				}
			}
		}
		
		
		
		//--------------------------------------------------
		//				PHY BULLETS
		//--------------------------------------------------
		
		public GameObject genericBullet;
		public GameObject genericGrenade;
		
		private List<GenericPhyBullet> phyBulletList = new List<GenericPhyBullet>();
		/// <summary>
		/// Next bullet slot to fire, cycling through the pool.
		/// </summary>
		private int actualPhyBulletIndex = 0;
		
		private void CreatePhyBullets()
		{
			GameObject container = BasicFunctions.CreateContainerIfNotExists("PHY_BULLETS");
			
			// The pool holds 40 bullets, reused oldest first.
			for(int a=0;a<40;a++)
			{
				GenericPhyBullet newBullet = Instantiate(genericBullet).GetComponent<GenericPhyBullet>();
				newBullet.name = genericBullet.name;
				newBullet.transform.parent = container.transform;
				newBullet.gameObject.SetActive(false);
				phyBulletList.Add(newBullet);
			}	
		}
		
		/// <summary>
		/// Ammo drops once per trigger pull, however many grenades BulletsPerShoot launches.
		/// </summary>
		private void ShootGrenade(string zone)
		{
			counterBetweenShoots = 0;
			int bulletsPerShoot = GetActualWeaponBulletsPerShoot();
			PlayWeaponShootSound();
			ShowLight(0.05f);
			ShootNewPhyGrenade(this, bulletsPerShoot, zone);
			DecreaseActualWeaponActualBullets("ShootGrenade");
		}
		
		/// <summary>
		/// Fires BulletsPerShoot pooled bullets with the weapon's dispersion and the launch zone's
		/// rotation, then takes one unit of ammo. A shot of 8 pellets uses 8 consecutive pool
		/// slots.
		/// </summary>
		private void ShootSimpleBullets(string zone)
		{
			counterBetweenShoots = 0;
			int bulletsPerShoot = GetActualWeaponBulletsPerShoot();
			PlayWeaponShootSound();
			ShowLight(0.05f);
			
			for(int a=0;a<bulletsPerShoot;a++)
			{
				// Round-robin: once all 40 slots are used, a bullet still in flight is taken back
				// and fired again.
				GenericPhyBullet actualBulletHandle = phyBulletList[actualPhyBulletIndex];
				
				if(actualBulletHandle && actualBulletHandle.gameObject)
				{
					actualBulletHandle.gameObject.SetActive(true);
					
					actualBulletHandle.ShootBullet(this,GetActualWeapon(),4,GetActualWeaponDispersion(),GetActualWeaponLaunchZone().rotation);
				}
				else
				{
					Debug.Log("NOTE -> phy bullet already destroyed -> actualPhyBulletIndex: " + actualPhyBulletIndex);
				}
				actualPhyBulletIndex++;
				if(actualPhyBulletIndex >= phyBulletList.Count)
				{
					actualPhyBulletIndex = 0;
				}
			}	
			
			// One decrement per shot; this may trigger an automatic weapon switch.
			DecreaseActualWeaponActualBullets("ShootSimpleBullets in " + zone);
		}
		
		//--------------------------------------------------
		//				INITIAL STATE
		//--------------------------------------------------
		
		void Start () 
		{
			// Publishes this instance before anything else so other objects can reach it.
			Singleton = this;
			
			// The position and rotation that ReposionatePlayerToBase restores.
			basePosition = transform.position;
			baseRotation = transform.rotation;
			
			CreateContainers();
			// Fills the child references that the weapon, spline, light and animation code depend
			// on, so it must come before them.
			FindSomeImportantObjects();
			CreateCameraAndOthersSpline();
			CreateWeapons();
			CreateMisils();
			CreatePhyGrenades();
			CreatePhyBullets();
			
			// Must come before DisableAllShadows, which checks the third-person model.
			LoadThirdPersonCamera();
			
			// Turns off shadow casting across the whole hierarchy only when there is no
			// third-person model.
			DisableAllShadows(transform);
			
			LoadMainMeshMovementHandle();
		}
		
		//--------------------------------------------------
		//				UPDATE
		//--------------------------------------------------
		
		
		void Update () 
		{
			// While paused, time is frozen and every handler is skipped, so input, timers and
			// animations stop together.
			if(GenericSceneConfiguration.PAUSE_MODE)
			{
				Time.timeScale = 0;
				Time.fixedDeltaTime = 0.02f*Time.timeScale;
			}
			else
			{
				HandleCursor();

				HandleSpotlight();
				HandleBulletTime();
				
				//------------------------
				
				HandleWeaponSelection();
				// Aim runs after selection and before the state machine, so the FOV and aim offset
				// use the newly selected weapon.
				HandleWeaponAim();
				UpdateWeaponStates();
				
				//------------------------
				
				HandleMainMeshMovement();
				
				//------------------------
				
				UpdateLights();
				TestIfPostProcessAreAsignedToCamera();
				UpdateDead();//life handler
				// Runs after UpdateDead has set this frame's camera offset and roll, and advances
				// the recoil splines after the state machine has read them.
				UpdateCameraAndOthers();
				UpdateMainMeshLocalPosition();
				
				UpdateThirdPersonCamera();
				
				//------------------------
				
				UpdateTimers();
				
				UpdateProtections();
				
				UpdateDebug();
			}
		}
		//--------------------------------------------------
	}
}
