using UnityEngine;

namespace RALNEVAN.OneClickWeaponCreator
{
	/// <summary>
	/// A weapon model that MainCharacter puts on the mount of its type. It keeps its rounds and
	/// the settings that the firing states read; every shot takes one round.
	/// </summary>
	public class GenericWeapon : RALNEVAN.Generic.GenericWeaponBase
	{
		//--------[TYPE]
		public enum WeaponType {basicGun, shotgun, rifle, grenadeLauncher, noWeapon, machinegun, bazooka};
		public WeaponType weaponType = WeaponType.rifle;
		public string weaponName = "WEAPON";

		//--------[AIM]
		public Vector3 aimOffset = Vector3.zero;
		public Vector3 aimRotation = Vector3.zero;
		public float aimFOV = 20.0f;

		//--------[SHOOTING]
		public Transform LaunchZone;
		public int MaxBullets = 30;
		public int BulletsPerShoot = 1;
		public float Dispersion = 0.0f;
		public float ShootMinTime = 0.1f;
		public float ShootSpeed = 1.0f;
		public bool RecoilEnabled = true;
		public float RecoilSpeed = 1.0f;
		public AudioClip shootSound;
		int actualBullets;

		//--------[ACCESORS]
		public int ActualBullets { get { return actualBullets; } }

		//--------[AWAKE]
		void Awake()
		{
			actualBullets = MaxBullets;
		}

		//--------[SHOOT]
		public void NewShoot()
		{
			BasicFunctions.PlaySound(GetComponent<AudioSource>(), shootSound);
		}

		public bool GetWeNeedAmmo()
		{
			return actualBullets <= 0;
		}

		public void DecreaseActualWeaponActualBullets(string zone)
		{
			if (actualBullets > 0) actualBullets--;
		}

		//--------[RELOAD]
		public void Reload()
		{
			actualBullets = MaxBullets;
		}

		public void ReloadOne()
		{
			if (actualBullets < MaxBullets) actualBullets++;
		}
	}
}
