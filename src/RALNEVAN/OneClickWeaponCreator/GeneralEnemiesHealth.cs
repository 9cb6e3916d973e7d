using UnityEngine;

namespace RALNEVAN.OneClickWeaponCreator
{
	/// <summary>
	/// A GeneralEnemy's health: damage in whole points, death at 0, and how long it has been dead.
	/// </summary>
	public class GeneralEnemiesHealth : MonoBehaviour
	{
		//--------[HEALTH]
		public int startingHealth = 100;
		public int currentHealth;
		bool isDead;
		float deadTime;

		//--------[ACCESORS]
		public bool IsDead { get { return isDead; } }
		public float DeadTime { get { return deadTime; } }

		//--------[AWAKE]
		void Awake()
		{
			currentHealth = startingHealth;
		}

		//--------[TAKE_DAMAGE]
		/// <summary>
		/// A dead enemy takes no more damage. zone names the caller.
		/// </summary>
		public void TakeDamage(int amount, Vector3 hitPoint, string zone)
		{
			if (isDead) return;

			currentHealth -= amount;
			if (currentHealth <= 0)
			{
				currentHealth = 0;
				isDead = true;
				deadTime = 0;
			}
		}

		//--------[RESTORE]
		public void Restore()
		{
			currentHealth = startingHealth;
			isDead = false;
			deadTime = 0;
		}

		//--------[UPDATE]
		void Update()
		{
			if (isDead) deadTime += Time.deltaTime;
		}
	}
}
