/*
 * Builds a first-person shooter setup across four scene indexes and scripts a long play session
 * through it. The session covers firing and switching weapons, bullet time, movement, damage,
 * death, the menu and reload keys, and a level with a zombie respawner, a guard and a decoy. Build
 * registers one sceneLoaded handler that counts loads and constructs each scene from code, and
 * RunUntilLoaded waits on that count. Because no physics engine runs, Step overlaps axis-aligned
 * bounds each frame and sends OnTriggerEnter and OnTriggerExit itself.
 */
using System;
using System.Collections.Generic;
using RALNEVAN.Basics;
using RALNEVAN.Characters.FirstPerson;
using RALNEVAN.Generic;
using RALNEVAN.OneClickWeaponCreator;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

namespace Example
{
	/// <summary>
	/// Scene 0 holds the SceneConnector, scene 1 is the menu, scene 2 the level: the player with
	/// its weapons and pools, the HUD, the post process, decal and particle handlers and two walls.
	/// Scene 3 is the same level with enemies: a respawner of zombies, a guard, a decoy and its
	/// handler. With no physics engine, Step delivers the trigger contacts that overlap.
	/// </summary>
	public class ShooterScene
	{
		public MainCharacter player;
		public MainHUD hud;
		public Camera camera;
		public Collider wall, metalWall;
		/// <summary>
		/// Build index of the most recent scene load, set by the sceneLoaded handler;
		/// RunUntilLoaded compares it with the scene it waits for.
		/// </summary>
		public int loadedScene;
		/// <summary>
		/// Counts every scene load. RunUntilLoaded needs this to grow, so reloading the scene that
		/// is already current still waits for a fresh load instead of returning at once.
		/// </summary>
		int loads;
		public EnemyRespawner respawner;
		public GeneralEnemy guard;
		public GenericDecoy decoy;

		public static ShooterScene Build(int level = 2)
		{
			ShooterScene s = new ShooterScene();
			// This one handler serves every load for the rest of the process, because nothing
			// removes it.
			SceneManager.sceneLoaded += (scene, mode) =>
			{
				s.loadedScene = scene.buildIndex;
				s.loads++;
				if (scene.buildIndex == 0)
				{
					SceneConnector connector = new GameObject("SceneConnector").AddComponent<SceneConnector>();
					Child(connector.gameObject, "SceneConnectorCamera").AddComponent<Camera>();
					// The loading background starts with fading 0. RunUntilLoaded keeps waiting
					// while an active object named LoadingBG can still be found.
					Child(connector.gameObject, "LoadingBG").AddComponent<Image>().gameObject.AddComponent<Fadeable>().fading = 0;
				}
				else if (scene.buildIndex == 1)
				{
					new GameObject("Menu");
				}
				else
				{
					// Every index from 2 up gets the level, and index 3 also passes the next
					// check, so level 3 is the same level plus enemies.
					s.BuildLevel();
				}
				if (scene.buildIndex == 3)
				{
					s.BuildEnemies();
				}
			};
			Host.Load(0);
			// Scene 0 loads first, and Build waits for scene 1 before asking the connector for the
			// level. The scene 0 branch is the only place here that creates a SceneConnector.
			s.RunUntilLoaded(1);
			SceneConnector.Singleton.GoToLevelByIndex(level);
			s.RunUntilLoaded(level);
			return s;
		}

		/// <summary>Runs frames until the scene has loaded again and the loading screen has faded out.</summary>
		public void RunUntilLoaded(int scene)
		{
			int before = loads;
			// The loop continues while there has been no load since the call, the wrong scene is
			// current, or LoadingBG is still found; GameObject.Find only finds active objects. At
			// the 600-frame cap the wait ends without any signal to the caller.
			for (int i = 0; i < 600 && (loads == before || loadedScene != scene || GameObject.Find("LoadingBG")); i++)
			{
				Host.Frame();
			}
		}

		static GameObject Child(GameObject parent, string name)
		{
			GameObject go = new GameObject(name);
			// With worldPositionStays false, the local position, rotation and scale are kept as
			// set. A null or destroyed parent leaves the object at the root.
			go.transform.SetParent(parent ? parent.transform : null, false);
			return go;
		}

		static T Add<T>(GameObject parent, string name) where T : Component
		{
			return Child(parent, name).AddComponent<T>();
		}

		void BuildLevel()
		{
			new GameObject("SceneConfiguration").AddComponent<GenericSceneConfiguration>().SepiaTone = true;
			new GameObject("PostProcessHandler").AddComponent<PostProcessHandler>();
			DecalHandler decals = new GameObject("DecalHandler").AddComponent<DecalHandler>();
			decals.maxDecals = 3;
			decals.bulletDecal = Host.Prefab(new GameObject("BulletDecal"));
			decals.bulletDecal.AddComponent<MeshRenderer>();
			ParticleHandler particles = new GameObject("ParticleHandler").AddComponent<ParticleHandler>();
			particles.sparkParticle = Host.Prefab(new GameObject("Spark"));
			particles.sparkParticle.AddComponent<ParticleSystem>();
			particles.bloodParticle = Host.Prefab(new GameObject("Blood"));
			particles.bloodParticle.AddComponent<ParticleSystem>();

			// Both walls are plain BoxColliders, and only the metal wall carries a
			// DecalAndParticleType, set to metal.
			wall = Add<BoxCollider>(null, "Wall");
			((BoxCollider)wall).size = new Vector3(20, 5, 1);
			// The wall spans x from -10 to 10, y from -1 to 4 and z from 19.5 to 20.5. The metal
			// wall below spans x from -20.5 to -19.5 and z from -10 to 10.
			wall.transform.position = new Vector3(0, 1.5f, 20);
			metalWall = Add<BoxCollider>(null, "MetalWall");
			((BoxCollider)metalWall).size = new Vector3(1, 5, 20);
			metalWall.transform.position = new Vector3(-20, 1.5f, 0);
			metalWall.gameObject.AddComponent<DecalAndParticleType>().particleType = DecalAndParticleType.ParticleType.metal;

			// Each load of a level index runs this again and reassigns hud and player, so after a
			// reload these fields point at the new objects.
			hud = BuildHUD();
			player = BuildPlayer();
		}

		MainHUD BuildHUD()
		{
			GameObject root = new GameObject("HUD");
			Add<GenericCrosshair>(root, "MainCrosshair");
			foreach (string name in new[] { "StrokeBG", "WaveBG", "BlackBG", "BulletTimeIdentifier" })
			{
				Add<Image>(root, name).gameObject.AddComponent<Fadeable>();
			}
			foreach (string name in new[] { "LifeText", "BulletText", "BasicMessage", "SecondaryMessage" })
			{
				Add<Text>(root, name);
			}
			GameObject options = Add<Canvas>(root, "OptionsMenu").gameObject;
			Add<Slider>(options, "XSensitibitySlider");
			Add<Slider>(options, "YSensitibitySlider");
			foreach (string name in new[] { "PlayerButtons", "CarButtons", "AirButtons" })
			{
				Child(root, name);
			}
			// MainHUD is added only after all named children exist. Message, Ammo and Report later
			// find BasicMessage, BulletText and LifeText under this root by name.
			return root.AddComponent<MainHUD>();
		}

		MainCharacter BuildPlayer()
		{
			GameObject root = new GameObject("MainCharacter");
			GameObject container = Child(root, "PlayerContainer");
			// The camera rig sits 1.6 units above the root, and the weapon mesh sits 0.3 below the
			// camera, both in local units.
			container.transform.localPosition = new Vector3(0, 1.6f, 0);
			GameObject eye = Child(container, "FirstPersonCamera");
			eye.tag = "MainCamera";
			camera = eye.AddComponent<Camera>();
			eye.AddComponent<AudioSource>();
			eye.AddComponent<WeAreTheMainCamera>();
			// Each image effect is a separate component on the camera; Play prints the enabled
			// state of SepiaTone, DepthOfField and Blur from here.
			foreach (Type filter in new[] { typeof(DepthOfField), typeof(EdgeDetection), typeof(ScreenSpaceAmbientOcclusion), typeof(SepiaTone), typeof(BloomOptimized), typeof(NoiseAndGrain), typeof(Grayscale), typeof(Blur) })
			{
				eye.AddComponent(filter);
			}
			GameObject aim = Child(eye, "PlayerAim");
			GameObject mesh = Child(aim, "MainMesh");
			mesh.transform.localPosition = new Vector3(0, -0.3f, 0);
			Animation clips = mesh.AddComponent<Animation>();
			foreach (string clip in new[] { "All", "RifleGuard", "MachinegunGuard", "BazookaGuard" })
			{
				Host.AddClip(clips, "Weapon_" + clip, 1);
			}
			Host.AddClip(clips, "Weapon_RifleShoot", 0.1f);
			Host.AddClip(clips, "Weapon_MachinegunShoot", 0.1f);
			Host.AddClip(clips, "Weapon_BazookaShoot", 1);
			Add<MeshRenderer>(mesh, "HandsOK");
			// Each skinned weapon base gets a named type container child, while the basic gun and
			// shotgun bases get only a MeshFilter.
			Child(Add<SkinnedMeshRenderer>(mesh, "WeaponBase_Rifle").gameObject, "RifleType_Container");
			Child(Add<SkinnedMeshRenderer>(mesh, "WeaponBase_MachineGun").gameObject, "MachineGunType_Container");
			Child(Add<SkinnedMeshRenderer>(mesh, "WeaponBase_Bazooka").gameObject, "BazookaType_Container");
			Add<MeshFilter>(mesh, "WeaponBase_BasicGun");
			Add<MeshFilter>(mesh, "WeaponBase_ShotGun");
			Child(mesh, "Bullet");
			Child(mesh, "Box001");
			Add<Light>(eye, "WeapongLight");
			// The spotlight starts disabled; Play presses E and then prints its enabled state.
			Add<Light>(eye, "Spotlight").enabled = false;
			BoxCollider body = Add<BoxCollider>(root, "CharacterRigidBody");
			body.size = new Vector3(1, 2, 1);
			body.center = new Vector3(0, 1, 0);
			// The body's rigidbody is kinematic, so forces do not move it; Step reads the player's
			// CharacterRigidBodyCollider as one of its movers.
			body.gameObject.AddComponent<Rigidbody>().isKinematic = true;

			root.AddComponent<RALNEVANFirstPersonController>();
			MainCharacter player = root.AddComponent<MainCharacter>();
			// Play's report labels follow this order: AK47, SHOTGUN, MINIGUN, GRENADE LAUNCHER,
			// BAZOOKA.
			player.weaponPrefabList = new List<GenericWeapon>
			{
				Weapon("AK47", GenericWeapon.WeaponType.rifle, 30, 1, 0.1f, true),
				Weapon("SHOTGUN", GenericWeapon.WeaponType.shotgun, 8, 6, 0.5f, true),
				Weapon("MINIGUN", GenericWeapon.WeaponType.machinegun, 100, 1, 0.1f, false),
				Weapon("GRENADE LAUNCHER", GenericWeapon.WeaponType.grenadeLauncher, 6, 1, 0.5f, true),
				Weapon("BAZOOKA", GenericWeapon.WeaponType.bazooka, 3, 1, 0, false),
			};
			player.genericBullet = Projectile<GenericPhyBullet>("PhyBullet");
			player.genericGrenade = Projectile<GenericPhyGrenade>("PhyGrenade");
			player.genericMisil = Projectile<GenericMisil>("Misil");
			// AudioClip.Create with 4410 samples at 44100 Hz on one channel makes a 0.1 s clip.
			// The death sound's 44100 samples make a 1 s clip.
			player.HitReceivedSoundList.Add(AudioClip.Create("Hit", 4410, 1, 44100, false));
			player.sound_weDead = AudioClip.Create("Dead", 44100, 1, 44100, false);
			return player;
		}

		static GenericWeapon Weapon(string name, GenericWeapon.WeaponType type, int rounds, int bulletsPerShoot, float minTime, bool recoil)
		{
			GameObject model = Host.Prefab(new GameObject(name));
			model.AddComponent<AudioSource>();
			GenericWeapon weapon = model.AddComponent<GenericWeapon>();
			weapon.weaponType = type;
			weapon.weaponName = name;
			weapon.MaxBullets = rounds;
			weapon.BulletsPerShoot = bulletsPerShoot;
			// Only multi-bullet weapons get spread: SHOTGUN, with 6 bullets per shot, gets 5, and
			// every single-bullet weapon gets 0.
			weapon.Dispersion = bulletsPerShoot > 1 ? 5 : 0;
			weapon.ShootMinTime = minTime;
			weapon.RecoilEnabled = recoil;
			weapon.shootSound = AudioClip.Create(name + "Shot", 4410, 1, 44100, false);
			// LaunchZone is a child of the weapon model, one unit ahead on its local z. Report
			// names the current weapon by this zone's parent.
			weapon.LaunchZone = Child(model, "LaunchZone").transform;
			weapon.LaunchZone.localPosition = new Vector3(0, 0, 1);
			return weapon;
		}

		static GameObject Projectile<T>(string name) where T : Component
		{
			GameObject projectile = Host.Prefab(new GameObject(name));
			projectile.AddComponent<T>();
			// Every projectile carries a trigger sphere, but Step gathers only GenericPhyBullet
			// colliders as movers.
			projectile.AddComponent<SphereCollider>().isTrigger = true;
			return projectile;
		}

		void BuildEnemies()
		{
			new GameObject("DecoyHandler").AddComponent<DecoyHandler>();
			decoy = new GameObject("Decoy").AddComponent<GenericDecoy>();
			decoy.Influence = 10;
			// The decoy sits at z 24 with influence 10, between the wall at z 20 and the respawner
			// at z 30.
			decoy.transform.position = new Vector3(0, 0, 24);

			respawner = new GameObject("EnemyRespawner").AddComponent<EnemyRespawner>();
			respawner.gameObject.AddComponent<MeshRenderer>();
			respawner.transform.position = new Vector3(0, 0, 30);
			respawner.maxEnemies = 3;
			// Respawn delays range from 2 to 3, with maxEnemies 3.
			respawner.respawnTimeRange = new Vector2(2, 3);
			respawner.enemyPrefab = Zombie();

			GameObject root = new GameObject("Guard");
			root.transform.position = new Vector3(-6, 0, 4);
			root.AddComponent<GeneralEnemiesHealth>();
			// This radius-3 trigger sphere is the only Collider on the guard root, so it is the
			// one that guard.GetComponent<Collider>() returns in Step.
			root.AddComponent<SphereCollider>().radius = 3;
			root.GetComponent<SphereCollider>().isTrigger = true;
			root.AddComponent<Animator>();
			guard = root.AddComponent<GeneralEnemy>();
			guard.damageWhenAttack = 5;
			guard.respawnTime = 3;
		}

		/// <summary>
		/// A zombie: a trigger capsule, an agent, a controller that stops bullets and bleeds, a
		/// "Character" with its clips and randomizers, an attack element and three meat pieces.
		/// </summary>
		static MecanimEnemy Zombie()
		{
			// The root capsule is a trigger raised 1 unit. Step takes every CapsuleCollider under
			// _ENEMIES, so each spawned zombie's root capsule becomes a checked trigger.
			GameObject root = Host.Prefab(new GameObject("Zombie"));
			root.AddComponent<CapsuleCollider>().isTrigger = true;
			root.GetComponent<CapsuleCollider>().center = new Vector3(0, 1, 0);
			root.AddComponent<NavMeshAgent>();
			root.AddComponent<CharacterController>();
			root.AddComponent<AudioSource>();
			DecalAndParticleType surface = root.AddComponent<DecalAndParticleType>();
			surface.decalType = DecalAndParticleType.DecalType.noDecal;
			surface.particleType = DecalAndParticleType.ParticleType.blood;

			GameObject character = Child(root, "Character");
			Animation clips = character.AddComponent<Animation>();
			foreach (string clip in new[] { "Walk", "Attack_1", "Run", "Idle" })
			{
				Host.AddClip(clips, clip, 1);
			}
			Host.AddClip(clips, "Shooted_1", 0.3f);
			Host.AddClip(clips, "Shooted_2", 0.3f);
			character.AddComponent<SkinnedMeshRenderer>();
			// EnemyRandomizer and MaterialRandomizer share the same two materials, and
			// ReportEnemies prints the material and mesh names that end up on the character.
			List<Material> skins = new List<Material> { new Material { name = "SkinA" }, new Material { name = "SkinB" } };
			EnemyRandomizer randomizer = character.AddComponent<EnemyRandomizer>();
			randomizer.baseEnemy = character;
			randomizer.baseMesh = character;
			randomizer.materialList = skins;
			randomizer.meshList = new List<Mesh> { new Mesh { name = "BodyA" }, new Mesh { name = "BodyB" } };
			character.AddComponent<MaterialRandomizer>().materialList = skins;

			GameObject killer = Child(root, "EnemyKillerElement");
			killer.transform.localPosition = new Vector3(0, 1, 1);
			// The attack element is a box trigger one unit ahead and one unit up, and Step finds
			// it through its EnemyKillerElement component.
			killer.AddComponent<BoxCollider>().isTrigger = true;
			killer.AddComponent<EnemyKillerElement>();
			for (int i = 1; i <= 3; i++)
			{
				MeatPiece piece = Add<MeatPiece>(root, "MeatPiece " + i);
				// The pieces stack at 0.5, 1.0 and 1.5 units up. Their boxes are not triggers, and
				// Step does not gather them.
				piece.transform.localPosition = new Vector3(0, 0.5f * i, 0);
				piece.gameObject.AddComponent<BoxCollider>().size = new Vector3(0.4f, 0.4f, 0.4f);
			}

			MecanimEnemy enemy = root.AddComponent<MecanimEnemy>();
			enemy.hudName = "ZOMBIE";
			enemy.agentSpeedMultiplierRange = new Vector2(0.8f, 1.2f);
			enemy.deadSoundList.Add(AudioClip.Create("Groan", 22050, 1, 44100, false));
			enemy.walkingSoundList.Add(AudioClip.Create("Steps", 22050, 1, 44100, false));
			return enemy;
		}

		//--------[CONTACTS]
		readonly HashSet<KeyValuePair<Collider, Collider>> touching = new HashSet<KeyValuePair<Collider, Collider>>();

		/// <summary>
		/// One frame, then OnTriggerEnter and OnTriggerExit for the triggers of the enemies, their
		/// attack elements and the guard, against the player's body and the bullets that flew.
		/// </summary>
		public void Step()
		{
			// Movers are read before the frame, so a bullet counts only if it was active when the
			// frame began. Inactive bullets become null and are skipped by the mover check below,
			// and the player's body is added last.
			List<Collider> movers = Pool<GenericPhyBullet>("PHY_BULLETS").ConvertAll(b => b.gameObject.activeSelf ? b.GetComponent<Collider>() : null);
			movers.Add(player.CharacterRigidBodyCollider);
			Host.Frame();
			// Triggers are read after the frame, so enemies spawned during it take part at once.
			// Both lookups need an active object named _ENEMIES; otherwise Find returns null and
			// this line throws.
			List<Collider> triggers = new List<Collider>(Array.ConvertAll(GameObject.Find("_ENEMIES").GetComponentsInChildren<CapsuleCollider>(), c => (Collider)c));
			triggers.AddRange(Array.ConvertAll(GameObject.Find("_ENEMIES").GetComponentsInChildren<EnemyKillerElement>(), k => k.GetComponent<Collider>()));
			if (guard) triggers.Add(guard.GetComponent<Collider>());
			HashSet<KeyValuePair<Collider, Collider>> now = new HashSet<KeyValuePair<Collider, Collider>>();
			foreach (Collider trigger in triggers)
			{
				foreach (Collider mover in movers)
				{
					// The check skips null movers, disabled triggers and triggers on inactive
					// objects; a mover's own enabled flag is not checked.
					if (mover && trigger.enabled && trigger.gameObject.activeInHierarchy && Overlap(trigger.bounds, mover.bounds))
					{
						now.Add(new KeyValuePair<Collider, Collider>(trigger, mover));
					}
				}
			}
			foreach (KeyValuePair<Collider, Collider> pair in now)
			{
				// Enter is sent only for pairs absent from the previous step, so a pair that
				// overlaps over many frames gets a single OnTriggerEnter.
				if (!touching.Contains(pair)) pair.Key.SendMessage("OnTriggerEnter", pair.Value);
			}
			foreach (KeyValuePair<Collider, Collider> pair in touching)
			{
				// Exit goes to pairs that stopped overlapping, including pairs whose trigger
				// became disabled or inactive. The trigger must still exist, so a destroyed one
				// gets no exit.
				if (!now.Contains(pair) && pair.Key) pair.Key.SendMessage("OnTriggerExit", pair.Value);
			}
			touching.Clear();
			// touching now holds exactly this step's pairs, ready for the next comparison.
			touching.UnionWith(now);
		}

		static bool Overlap(Bounds a, Bounds b)
		{
			// Boxes overlap when, on every axis, the distance between centres is at most the sum
			// of the half-sizes, so touching edges count. For example, centres 3 apart on x with
			// extents 1 and 2 give 3 <= 3, an overlap.
			Vector3 d = a.center - b.center, e = a.extents + b.extents;
			return Math.Abs(d.x) <= e.x && Math.Abs(d.y) <= e.y && Math.Abs(d.z) <= e.z;
		}

		public void Steps(float seconds)
		{
			// Steps are 1/60 s, with a half-frame margin so float drift cannot add an extra step.
			// For 2 s this gives 120 calls (the last t, 1.983, is below 1.992), and 1.1 s gives
			// 66.
			for (float t = 0; t < seconds - 0.5f / 60; t += 1f / 60)
			{
				Step();
			}
		}

		public List<MecanimEnemy> Zombies()
		{
			// Includes inactive enemies, and needs the _ENEMIES object to exist.
			return new List<MecanimEnemy>(GameObject.Find("_ENEMIES").GetComponentsInChildren<MecanimEnemy>(true));
		}

		void ReportEnemies(string what)
		{
			Console.WriteLine(what + ":");
			foreach (MecanimEnemy zombie in Zombies())
			{
				Animation clips = zombie.transform.Find("Character").GetComponent<Animation>();
				// Picks the first of these clips that is playing, in this order, or null when none
				// is; Shooted_2 is not checked.
				string clip = Array.Find(new[] { "Walk", "Attack_1", "Shooted_1", "Run", "Idle" }, clips.IsPlaying);
				Console.WriteLine("  {0} at {1}, {2}, skin {3}, body {4}", zombie.name, zombie.transform.position, zombie.GetDead() ? "dead" : clip,
					clips.GetComponent<Renderer>().sharedMaterial.name, clips.GetComponent<SkinnedMeshRenderer>().sharedMesh.name);
			}
			Console.WriteLine("  guard health {0}, player life {1}, kills {2}, message \"{3}\"", guard.GetComponent<GeneralEnemiesHealth>().currentHealth, player.GetLife(), BasicCounters.NUM_KILLED_ENEMIES_PER_SCENE, Message());
		}

		//--------[PRINTING]
		public string Message()
		{
			// Found by name under the current HUD root on each call, so it follows hud after a
			// level reload.
			Text message = hud.transform.Find("BasicMessage").GetComponent<Text>();
			return message.text;
		}

		public string Ammo()
		{
			return hud.transform.Find("BulletText").GetComponent<Text>().text;
		}

		public static List<T> Pool<T>(string container) where T : Component
		{
			return new List<T>(GameObject.Find(container).GetComponentsInChildren<T>(true));
		}

		static int Flying<T>(string container) where T : Component
		{
			// Counts only pooled objects whose own active flag is set, such as bullets in flight.
			// The named container must exist.
			return Pool<T>(container).FindAll(p => p.gameObject.activeSelf).Count;
		}

		void Report(string what)
		{
			Console.WriteLine("{0}: weapon {1} {2}, life {3}, message \"{4}\", bullets flying {5}, grenades {6}, missiles {7}", what,
				player.GetActualWeaponLaunchZone().parent.name, Ammo(), hud.transform.Find("LifeText").GetComponent<Text>().text, Message(),
				Flying<GenericPhyBullet>("PHY_BULLETS"), Flying<GenericPhyGrenade>("PHY_GRENADES"), Flying<GenericMisil>("_MISILS"));
		}

		public void Fire(float seconds)
		{
			// Button 0 is held for the whole Run, then released, and one more frame runs so the
			// release is processed before the caller reports.
			Host.HoldMouse(0, true);
			Host.Run(seconds);
			Host.HoldMouse(0, false);
			Host.Frame();
		}

		public static void Scroll(float direction)
		{
			// The scroll value lasts exactly one frame before it is cleared, so one call gives one
			// scroll step; another second then runs before returning.
			Host.SetAxis("Mouse ScrollWheel", direction);
			Host.Frame();
			Host.SetAxis("Mouse ScrollWheel", 0);
			Host.Run(1);
		}

		public static void Press(KeyCode key)
		{
			Host.Press(key);
			Host.Frame();
		}

		public static void Play()
		{
			ShooterScene s = Build();
			Host.Run(0.5f);
			s.Report("level 2 loaded");
			Console.WriteLine("filters: sepia {0}, depth of field {1}, blur {2}", s.camera.GetComponent<SepiaTone>().enabled, s.camera.GetComponent<DepthOfField>().enabled, s.camera.GetComponent<Blur>().enabled);
			s.Fire(1);
			s.Report("AK47 fired for 1 s");
			Host.Run(0.5f);
			Console.WriteLine("decals on the wall: {0}, sparks: {1}", s.wall.transform.childCount, GameObject.Find("_PARTICLES").transform.childCount);
			Scroll(1);
			s.Report("scrolled forward");
			s.Fire(0.2f);
			s.Report("SHOTGUN fired once");
			Scroll(1);
			// Each Scroll(1) moves one entry down the weapon list, so this fire goes to MINIGUN.
			s.Fire(1.05f);
			s.Report("MINIGUN fired for 1 s");
			Scroll(1);
			s.Fire(2.2f);
			s.Report("GRENADE LAUNCHER fired for 2 s");
			Host.Run(1);
			s.Fire(0.6f);
			s.Report("BAZOOKA fired for 0.6 s");
			Scroll(-1);
			Scroll(-1);
			Scroll(-1);
			Scroll(-1);
			s.Report("scrolled back four times");
			s.Fire(10);
			s.Report("AK47 fired until empty");
			Host.Run(1);
			s.Report("a second later");
			s.player.ReloadAllWeapons();
			Host.Frame();
			s.Report("ReloadAllWeapons");

			Press(KeyCode.E);
			Light spot = GameObject.Find("Spotlight").GetComponent<Light>();
			Console.WriteLine("E: spotlight {0}", spot.enabled);
			Press(KeyCode.Q);
			Host.Run(1);
			Console.WriteLine("Q, then 1 s: time scale {0}, bullet time power {1:F0}, HUD identifier {2:F2}", Time.timeScale, s.player.GetBulletTimePower(), s.hud.transform.Find("BulletTimeIdentifier").GetComponent<Fadeable>().fading);
			// The second Q press is followed by 10 s, and the printout shows the time scale and
			// power after that.
			Press(KeyCode.Q);
			Host.Run(10);
			Console.WriteLine("Q, then 10 s: time scale {0}, bullet time power {1:F0}", Time.timeScale, s.player.GetBulletTimePower());

			Host.SetAxis("Mouse X", 10);
			Host.SetAxis("Vertical", 1);
			Host.Run(0.5f);
			Host.SetAxis("Mouse X", 0);
			Host.SetAxis("Vertical", 0);
			RALNEVANFirstPersonController controller = s.player.GetComponent<RALNEVANFirstPersonController>();
			Console.WriteLine("forward and mouse right for 0.5 s: movement {0}, player at {1}, turned {2:F0} deg", controller.LastMovementVector, s.player.transform.position, s.player.transform.eulerAngles.y);

			s.player.ReceiveAttack(30);
			// Both attacks land before a frame runs, so the report shows their combined effect
			// within one frame.
			s.player.ReceiveAttack(30);
			Host.Frame();
			s.Report("two attacks of 30 in one frame");
			Host.Run(0.6f);
			s.player.ReceiveAttack(80);
			Host.Run(1);
			s.Report("an attack of 80");
			// Min(z, 360 - z) gives the size of the roll in either direction; a z of 350 prints
			// 10.
			Console.WriteLine("dead: camera dropped to {0:F2}, rolled {1:F0} deg", s.camera.transform.localPosition.y, Mathf.Min(s.camera.transform.localEulerAngles.z, 360 - s.camera.transform.localEulerAngles.z));

			Press(KeyCode.M);
			Console.WriteLine("M: options menu {0}, time scale {1}", GameObject.Find("OptionsMenu") != null, Time.timeScale);
			Press(KeyCode.Return);
			Host.Frame();
			Console.WriteLine("Return: options menu {0}, time scale {1}", GameObject.Find("OptionsMenu") != null, Time.timeScale);
			Press(KeyCode.R);
			// R reloads scene 2 while loadedScene already reads 2, and the load count makes
			// RunUntilLoaded wait for the new load anyway.
			s.RunUntilLoaded(2);
			Host.Run(0.5f);
			s.Report("R reloaded the level");
			Press(KeyCode.M);
			Press(KeyCode.M);
			s.RunUntilLoaded(1);
			Console.WriteLine("M twice: scene {0} loaded, paused {1}", s.loadedScene, GenericSceneConfiguration.PAUSE_MODE);

			// Loading index 3 runs both BuildLevel and BuildEnemies, which replaces player, hud
			// and the walls.
			SceneConnector.Singleton.GoToLevelByIndex(3);
			s.RunUntilLoaded(3);
			s.ReportEnemies("level 3 loaded");
			// From here on Steps is used instead of Host.Run, so trigger contacts are delivered
			// every frame.
			s.Steps(2);
			s.ReportEnemies("2 s later, the decoy draws them");
			s.decoy.gameObject.SetActive(false);
			s.Steps(2);
			s.ReportEnemies("the decoy is off, 2 s later");
			// Holding fire across Steps lets each frame's active bullets be checked against zombie
			// triggers.
			Host.HoldMouse(0, true);
			s.Steps(3);
			Host.HoldMouse(0, false);
			s.ReportEnemies("the player fired for 3 s");
			s.Steps(3);
			s.ReportEnemies("3 s later");
			s.Steps(3);
			s.ReportEnemies("3 s later");
			// The player is moved 2 units along x and -2 along z from the guard, about 2.83 away,
			// which is inside the guard's radius of 3, and is turned to face it.
			s.player.transform.position = s.guard.transform.position + new Vector3(2, 0, -2);
			s.player.transform.LookAt(s.guard.transform.position);
			s.Steps(1.1f);
			s.ReportEnemies("the player stood 1 s by the guard");
			Host.HoldMouse(0, true);
			s.Steps(1);
			Host.HoldMouse(0, false);
			s.ReportEnemies("and shot it for 1 s");
		}
	}
}
