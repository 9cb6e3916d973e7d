/*
 * Runs shooter level 2 and checks the player side: where weapons are mounted, their firing rates
 * and ammo pools, weapon changes and reloads, the lights, bullet time, damage and death, and
 * decals and particles on surfaces. It also covers HUD messages, the pause menu, scene reloads,
 * saved sensitivity, movement, jumping and camera filters. Tests fire through `s.Fire` or by
 * holding the mouse, step time with Host, and read ammo counts, the selected weapon and HUD
 * components. The weapon order is AK47, then around to BAZOOKA and GRENADE LAUNCHER when scrolling
 * back, as the scroll tests show.
 */
using System.Collections.Generic;
using Example;
using RALNEVAN.Characters.FirstPerson;
using RALNEVAN.OneClickWeaponCreator;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using Xunit;

namespace Tests
{
	public class ShooterTests : Level
	{
		public ShooterTests() : base(2)
		{
		}

		GenericWeapon Weapon(string name)
		{
			// Searches inactive children too, since only the selected weapon's object is active.
			return System.Array.Find(s.player.GetComponentsInChildren<GenericWeapon>(true), w => w.name == name);
		}

		string Selected()
		{
			// The selected weapon is the parent of the player's current launch zone.
			return s.player.GetActualWeaponLaunchZone().parent.name;
		}

		T Hud<T>(string name) where T : Component
		{
			// HUD elements are looked up as direct children first, then under OptionsMenu.
			return s.hud.transform.Find(name) ? s.hud.transform.Find(name).GetComponent<T>() : s.hud.transform.Find("OptionsMenu/" + name).GetComponent<T>();
		}

		void Select(string name)
		{
			// Scrolls forward until the named weapon is selected. It gives up after five scrolls,
			// so an unknown name leaves some weapon selected rather than looping forever.
			for (int i = 0; i < 5 && Selected() != name; i++)
			{
				ShooterScene.Scroll(1);
			}
		}

		[Fact]
		public void WeaponsAreMountedByTypeAndTheFirstOneIsRaised()
		{
			Assert.Equal("RifleType_Container", Weapon("AK47").transform.parent.name);
			Assert.Equal("WeaponBase_ShotGun", Weapon("SHOTGUN").transform.parent.name);
			Assert.Equal("MachineGunType_Container", Weapon("MINIGUN").transform.parent.name);
			Assert.Equal("RifleType_Container", Weapon("GRENADE LAUNCHER").transform.parent.name);
			Assert.Equal("BazookaType_Container", Weapon("BAZOOKA").transform.parent.name);
			Assert.True(Weapon("AK47").gameObject.activeSelf);
			Assert.False(Weapon("MINIGUN").gameObject.activeSelf);
			Assert.Equal(-0.3f, GameObject.Find("MainMesh").transform.localPosition.y, 3);
		}

		[Fact]
		public void RiflesShootBulletsPerShootFromTheBulletPoolOneRoundAShot()
		{
			List<GenericPhyBullet> bullets = ShooterScene.Pool<GenericPhyBullet>("PHY_BULLETS");
			Assert.Equal(40, bullets.Count);
			s.Fire(1);
			// One second of AK47 fire uses four rounds, 30 to 26, and the HUD shows "26/30".
			Assert.Equal(26, Weapon("AK47").ActualBullets);
			Assert.Equal("26/30", s.Ammo());

			Select("SHOTGUN");
			Host.HoldMouse(0, true);
			Host.Frame();
			Host.HoldMouse(0, false);
			Assert.Equal(7, Weapon("SHOTGUN").ActualBullets);
			// One shotgun shot uses one round, 8 to 7, but activates six pooled bullets linked to
			// the shotgun.
			Assert.Equal(6, bullets.FindAll(b => b.gameObject.activeSelf).Count);
			Assert.Equal(Weapon("SHOTGUN"), bullets.Find(b => b.gameObject.activeSelf).LinkedWeapon);
			Assert.Equal("SHOTGUN", Weapon("SHOTGUN").GetComponent<AudioSource>().clip.name.Replace("Shot", ""));
		}

		[Fact]
		public void TheMachinegunShootsEveryShootMinTime()
		{
			Select("MINIGUN");
			s.Fire(1.05f);
			// Firing the minigun for 1.05 s leaves 89 rounds.
			Assert.Equal(89, Weapon("MINIGUN").ActualBullets);
		}

		[Fact]
		public void TheGrenadeLauncherThrowsGrenadesFromItsPoolOfNine()
		{
			Select("GRENADE LAUNCHER");
			List<GenericPhyGrenade> grenades = ShooterScene.Pool<GenericPhyGrenade>("PHY_GRENADES");
			Assert.Equal(9, grenades.Count);
			s.Fire(0.3f);
			GenericPhyGrenade thrown = grenades.Find(g => g.gameObject.activeSelf);
			// A 0.3 s burst throws one grenade, leaving 5 rounds, and the grenade moves forward in
			// z over the next frame.
			Assert.Equal(5, Weapon("GRENADE LAUNCHER").ActualBullets);
			Vector3 from = thrown.transform.position;
			Host.Frame();
			Assert.True(thrown.transform.position.z > from.z);
		}

		[Fact]
		public void TheBazookaLaunchesOneMissileAThirdOfASecondIntoItsShootClip()
		{
			Select("BAZOOKA");
			Light flash = GameObject.Find("WeapongLight").GetComponent<Light>();
			Host.HoldMouse(0, true);
			Host.Run(0.3f);
			// The missile leaves between 0.3 s and 0.4 s into the shot: the count is still 3 at
			// 0.3 s and 2 at 0.4 s. The weapon light is on at 0.55 s and off by 0.7 s.
			Assert.Equal(3, Weapon("BAZOOKA").ActualBullets);
			Host.Run(0.1f);
			Host.HoldMouse(0, false);
			Assert.Equal(2, Weapon("BAZOOKA").ActualBullets);
			Assert.Single(ShooterScene.Pool<GenericMisil>("_MISILS").FindAll(m => m.GetIsWorking()));
			Host.Run(0.15f);
			Assert.True(flash.enabled);
			Host.Run(0.15f);
			Assert.False(flash.enabled);
		}

		[Fact]
		public void AnEmptyWeaponAsksForAmmoAndChangesToTheNextWeaponWithAmmo()
		{
			Select("GRENADE LAUNCHER");
			// Emptying the grenade launcher shows "YOU NEED AMMO!", and within a second the weapon
			// changes to the BAZOOKA, the next weapon with ammo.
			s.Fire(2.2f);
			Assert.Equal(0, Weapon("GRENADE LAUNCHER").ActualBullets);
			Assert.Equal("YOU NEED AMMO!", s.Message());
			Host.Run(1);
			Assert.Equal("BAZOOKA", Selected());
			Assert.True(Weapon("BAZOOKA").gameObject.activeSelf);
		}

		[Fact]
		public void TheScrollWheelChangesWeaponWithWrap()
		{
			ShooterScene.Scroll(-1);
			Assert.Equal("BAZOOKA", Selected());
			ShooterScene.Scroll(1);
			Assert.Equal("AK47", Selected());
			Assert.Equal("AK47 SELECTED!", s.Message());
		}

		[Fact]
		public void EachReloadRefillsItsTypeAndSaysSo()
		{
			s.Fire(1);
			Select("BAZOOKA");
			s.Fire(0.5f);
			// Each reload refills only its own weapon type, so the AK47 stays at 26 until its own
			// reload. Adding a missile to a full bazooka leaves it at 3.
			s.player.ReloadBazookaTypeWeapons();
			Assert.Equal("BAZOOKA TYPE REALOADED!", s.Message());
			Assert.Equal(3, Weapon("BAZOOKA").ActualBullets);
			Assert.Equal(26, Weapon("AK47").ActualBullets);
			s.player.ReloadAKTypeWeapons();
			Assert.Equal(30, Weapon("AK47").ActualBullets);
			Assert.Equal("RIFLE TYPE REALOADED!", s.Message());
			s.player.AddANewMisilToBazookaTypeWeapons();
			Assert.Equal(3, Weapon("BAZOOKA").ActualBullets);
		}

		[Fact]
		public void ESwitchesTheSpotlightAndEachShotFlashesTheWeaponLight()
		{
			Light spot = GameObject.Find("Spotlight").GetComponent<Light>();
			ShooterScene.Press(KeyCode.E);
			Assert.True(spot.enabled);
			// E turns the spotlight on while the SpotLight input is held, and releasing it turns
			// the light off on the next frame.
			Host.Release("SpotLight");
			Host.Frame();
			Assert.False(spot.enabled);

			Light flash = GameObject.Find("WeapongLight").GetComponent<Light>();
			Assert.False(flash.enabled);
			Host.HoldMouse(0, true);
			Host.Frame();
			Host.HoldMouse(0, false);
			Assert.True(flash.enabled);
			// Each shot turns on the weapon light, parented to the AK47's launch zone, and it is
			// off again 0.1 s later.
			Assert.Equal(Weapon("AK47").LaunchZone, flash.transform.parent);
			Host.Run(0.1f);
			Assert.False(flash.enabled);
		}

		[Fact]
		public void BulletTimeHalvesTimeWhilePowerDrainsAndRefillsAfterNineSeconds()
		{
			Fadeable identifier = Hud<Fadeable>("BulletTimeIdentifier");
			ShooterScene.Press(KeyCode.Q);
			Host.Run(1);
			// Q halves the time scale. Power falls about 25 a second, from 100 to 74–75 after 1 s,
			// and the HUD identifier fades to match.
			Assert.Equal(0.5f, Time.timeScale);
			Assert.InRange(s.player.GetBulletTimePower(), 74, 75);
			Assert.InRange(identifier.fading, 0.74f, 0.76f);
			int frames = 0;
			for (; Time.timeScale < 1; frames++)
			{
				Host.Frame();
			}
			// Full time returns after 175 to 185 more frames, with power at 0. Power stays at 0
			// for 8.9 s and is back near 20 after 10 s.
			Assert.InRange(frames, 175, 185);
			Assert.Equal(0, s.player.GetBulletTimePower());
			Host.Run(8.9f);
			Assert.Equal(0, s.player.GetBulletTimePower());
			Host.Run(1.1f);
			Assert.InRange(s.player.GetBulletTimePower(), 18, 22);
		}

		[Fact]
		public void AttacksTakeLifeWithHalfASecondOfImmunityAndFlashTheStroke()
		{
			Fadeable stroke = Hud<Fadeable>("StrokeBG");
			s.player.ReceiveAttack(30);
			Assert.Equal(1, stroke.fading);
			// A second attack within half a second is ignored: life 70, not 40. At 0.4 s the
			// player is still immune, while the stroke fades; at 0.6 s the next attack lands,
			// giving 40.
			s.player.ReceiveAttack(30);
			Assert.Equal(70, s.player.GetLife());
			Host.Run(0.4f);
			s.player.ReceiveAttack(30);
			Assert.Equal(70, s.player.GetLife());
			Assert.True(stroke.fading < 1);
			Host.Run(0.2f);
			s.player.ReceiveAttack(30);
			Assert.Equal(40, s.player.GetLife());
			Host.Frame();
			Assert.Equal("40", Hud<Text>("LifeText").text);
			// AddLife caps life at 100, so 40 plus 80 gives 100.
			s.player.AddLife(80);
			Assert.Equal(100, s.player.GetLife());
			Assert.Equal("LIFE RESTORED!", s.Message());
		}

		[Fact]
		public void AtZeroLifeThePlayerDiesTheCameraDropsAndRollsAndTheWeaponIsLowered()
		{
			Transform mesh = GameObject.Find("MainMesh").transform;
			// A 150 attack kills the player and clamps life at 0. After 1 s the camera has dropped
			// to -1.61, rolled 80 degrees and the weapon mesh has sunk to -4.3.
			s.player.ReceiveAttack(150);
			Assert.True(s.player.GetDeadState());
			Assert.Equal(0, s.player.GetLife());
			Host.Run(1);
			Assert.Equal(-1.61f, s.camera.transform.localPosition.y, 3);
			float roll = s.camera.transform.localEulerAngles.z;
			// The roll may read as 80 or 280 degrees, so the smaller distance from 0 is compared.
			Assert.Equal(80, Mathf.Min(roll, 360 - roll), 1);
			Assert.Equal(-4.3f, mesh.localPosition.y, 1);
			Assert.False(s.player.GetComponent<RALNEVANFirstPersonController>().enabled);
			Host.HoldMouse(0, true);
			// A dead player cannot fire, so holding the mouse leaves the AK47 at 30.
			Host.Run(0.5f);
			Assert.Equal(30, Weapon("AK47").ActualBullets);
		}

		[Fact]
		public void ABulletOnASurfaceLeavesADecalAndASparkThatGoesAfterHalfASecond()
		{
			DecalHandler decals = Object.FindObjectOfType<DecalHandler>();
			// The handler keeps three decals, which move to the surfaces that are hit. After a
			// second of fire, all three are on the wall and none remain under the handler.
			Assert.Equal(3, decals.transform.childCount);
			s.Fire(0.1f);
			Host.Run(0.5f);
			Assert.Equal(1, s.wall.transform.childCount);
			Transform decal = s.wall.transform.GetChild(0);
			Assert.Equal(19.49f, decal.position.z, 2);
			Assert.Single(GameObject.Find("_PARTICLES").transform);
			Host.Run(0.5f);
			// The spark goes to _PARTICLES and is gone half a second later.
			Assert.Empty(GameObject.Find("_PARTICLES").transform);

			s.Fire(1);
			Host.Run(0.5f);
			Assert.Equal(3, s.wall.transform.childCount);
			Assert.Equal(0, decals.transform.childCount);

			Object.Destroy(s.wall.gameObject);
			Host.Frame();
			BoxCollider crate = new GameObject("Crate").AddComponent<BoxCollider>();
			crate.size = new Vector3(20, 5, 1);
			crate.transform.position = new Vector3(0, 1.5f, 20);
			s.Fire(0.1f);
			Host.Run(0.5f);
			Assert.True(crate.transform.GetChild(0).gameObject);
			// The crate is centred at z 20 with depth 1, so its front face is at 19.5, and the
			// decal sits 0.01 in front at 19.49.
			Assert.Equal(19.49f, crate.transform.GetChild(0).position.z, 2);
		}

		[Fact]
		public void ASurfaceWithItsOwnParticleGetsItAndNoDecal()
		{
			// Turning -90 degrees aims at the metal wall, which shows its own particle near x
			// -19.5 and no decal.
			s.player.transform.rotation = Quaternion.Euler(0, -90, 0);
			s.Fire(0.1f);
			Host.Run(0.4f);
			Assert.Equal(0, s.metalWall.transform.childCount);
			Assert.Single(GameObject.Find("_PARTICLES").transform);
			Assert.InRange(GameObject.Find("_PARTICLES").transform.GetChild(0).position.x, -19.7f, -19.3f);
		}

		[Fact]
		public void MessagesBlinkForTheirTime()
		{
			Text message = Hud<Text>("BasicMessage");
			s.player.AddLife(1);
			List<bool> shown = new List<bool>();
			for (int i = 0; i < 150; i++)
			{
				Host.Frame();
				shown.Add(message.enabled);
			}
			// A message blinks within its first 30 frames and is no longer shown from frame 125 to
			// frame 149.
			Assert.Contains(true, shown.GetRange(0, 30));
			Assert.Contains(false, shown.GetRange(0, 30));
			Assert.DoesNotContain(true, shown.GetRange(125, 25));
		}

		[Fact]
		public void PausingShowsTheOptionsAndStopsTimeAndPausingAgainGoesToTheMenu()
		{
			// Escape pauses the game and Return resumes it. The menu, the zero time scale and the
			// blur are only checked after a frame.
			ShooterScene.Press(KeyCode.Escape);
			Assert.True(GenericSceneConfiguration.PAUSE_MODE);
			Host.Frame();
			Assert.NotNull(GameObject.Find("OptionsMenu"));
			Assert.Equal(0, Time.timeScale);
			Assert.True(s.camera.GetComponent<Blur>().enabled);
			ShooterScene.Press(KeyCode.Return);
			Host.Frame();
			Assert.Null(GameObject.Find("OptionsMenu"));
			Assert.False(s.camera.GetComponent<Blur>().enabled);

			// Two M presses load scene 1 and clear PAUSE_MODE.
			ShooterScene.Press(KeyCode.M);
			ShooterScene.Press(KeyCode.M);
			s.RunUntilLoaded(1);
			Assert.Equal(1, s.loadedScene);
			Assert.False(GenericSceneConfiguration.PAUSE_MODE);
		}

		[Fact]
		public void RReloadsTheLevelThroughTheSceneConnector()
		{
			Fadeable loading = GameObject.Find("SceneConnector").transform.Find("LoadingBG").GetComponent<Fadeable>();
			MainCharacter old = s.player;
			ShooterScene.Press(KeyCode.R);
			Host.Run(0.25f);
			Assert.True(loading.gameObject.activeSelf);
			// A quarter second after R, the loading screen is fading in and the old player still
			// exists. After the load, a new player replaces it and the loading screen is hidden.
			Assert.InRange(loading.fading, 0.4f, 0.9f);
			Assert.True(old);
			s.RunUntilLoaded(2);
			Assert.False(old);
			Assert.NotEqual(old, s.player);
			Assert.False(loading.gameObject.activeSelf);
		}

		[Fact]
		public void SensitivitySlidersSetTheControllerAndAreSavedForTheNextLoad()
		{
			Hud<Slider>("XSensitibitySlider").value = 5;
			Hud<Slider>("YSensitibitySlider").value = 3;
			Host.Frame();
			Assert.Equal(5, RALNEVANFirstPersonController.XSENSITIBITY);
			Assert.Equal(3, RALNEVANFirstPersonController.YSENSITIBITY);

			// Clearing the singleton and loading again shows that the slider values were saved.
			ConfigSaver.Singleton = null;
			ConfigSaver.LoadIfNotExists();
			Assert.Equal(5, ConfigSaver.Singleton.parameters.actualXSensitibity);
			Assert.Equal(3, ConfigSaver.Singleton.parameters.actualYSensitibity);
		}

		[Fact]
		public void MovementInputMovesThePlayerAndTheMouseTurnsTheView()
		{
			RALNEVANFirstPersonController controller = s.player.GetComponent<RALNEVANFirstPersonController>();
			Host.SetAxis("Vertical", 1);
			Host.SetAxis("Horizontal", -0.5f);
			Host.Run(1);
			Assert.Equal(new Vector2(-0.5f, 1), controller.LastMovementVector);
			// Moving for 1 s with vertical 1 and horizontal -0.5 covers z 5 and x -2.5, five units
			// a second per unit of input.
			Assert.Equal(5, s.player.transform.position.z, 1);
			Assert.Equal(-2.5f, s.player.transform.position.x, 1);

			Host.SetAxis("Vertical", 0);
			Host.SetAxis("Horizontal", 0);
			Host.SetAxis("Mouse X", 10);
			Host.SetAxis("Mouse Y", 5);
			Host.Frame();
			// Mouse X 10 gives a 20 degree yaw and Mouse Y 5 gives a -10 camera pitch, twice the
			// axis value.
			Assert.Equal(20, s.player.transform.eulerAngles.y, 2);
			Assert.Equal(-10, controller.GetMouseLook().CameraRotation.x);
		}

		[Fact]
		public void SpaceJumpsOnceAndThePlayerFallsBackToTheHeightItJumpedFrom()
		{
			RALNEVANFirstPersonController controller = s.player.GetComponent<RALNEVANFirstPersonController>();
			ShooterScene.Press(KeyCode.Space);
			Host.Run(0.5f);
			Assert.True(controller.IsJumping);
			Assert.True(s.player.transform.position.y > 1);
			ShooterScene.Press(KeyCode.Space);
			// A second Space press during the jump does not jump again. By 1.1 s the player has
			// landed back at y 0.
			Host.Run(0.6f);
			Assert.False(controller.IsJumping);
			Assert.Equal(0, s.player.transform.position.y);
		}

		[Fact]
		public void FiltersFollowTheSceneConfiguration()
		{
			// Only sepia is enabled in this level's configuration; depth of field, grayscale and
			// blur stay off.
			Assert.True(s.camera.GetComponent<SepiaTone>().enabled);
			Assert.False(s.camera.GetComponent<DepthOfField>().enabled);
			Assert.False(s.camera.GetComponent<Grayscale>().enabled);
			Assert.False(s.camera.GetComponent<Blur>().enabled);
		}
	}
}
