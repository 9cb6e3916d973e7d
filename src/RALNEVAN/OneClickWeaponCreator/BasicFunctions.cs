using UnityEngine;

namespace RALNEVAN.OneClickWeaponCreator
{
	public static class BasicFunctions
	{
		//--------[OBJECTS]
		public static Transform GetTransformInChildsByName(Transform mainTransform, string name)
		{
			return RALNEVAN.LowPolyCarPack.CarShowHandler.GetTransformInChildsByName(mainTransform, name);
		}

		public static GameObject CreateContainerIfNotExists(string name)
		{
			return RALNEVAN.FastTrafficSystem.BasicFunctions.CreateContainerIfNotExists(name);
		}

		//--------[HUD]
		public static void ShowBasicMessage(string text, float time)
		{
			if (MainHUD.Singleton) MainHUD.Singleton.ShowBasicMessage(text, time);
		}

		//--------[SOUND]
		public static void PlaySound(AudioSource source, AudioClip clip, float volume = 1.0f)
		{
			if (!source) return;
			source.clip = clip;
			source.volume = volume;
			source.Play();
		}

		public static void StopSound(AudioSource source)
		{
			if (source) source.Stop();
		}

		//--------[CHILD_RIGID_BODIES]
		/// <summary>
		/// The rigid bodies below mainTransform, not its own.
		/// </summary>
		static Rigidbody[] GetChildsRigidBody(Transform mainTransform)
		{
			return System.Array.FindAll(mainTransform.GetComponentsInChildren<Rigidbody>(true), r => r.transform != mainTransform);
		}

		/// <summary>
		/// Child bodies stop following physics.
		/// </summary>
		public static void DesactivateChildsRigidBody(Transform mainTransform)
		{
			foreach (Rigidbody r in GetChildsRigidBody(mainTransform)) r.isKinematic = true;
		}

		public static void ActivateChildsRigidBody(Transform mainTransform)
		{
			foreach (Rigidbody r in GetChildsRigidBody(mainTransform)) r.isKinematic = false;
		}

		public static void StopChildsRigidBody(Transform mainTransform)
		{
			foreach (Rigidbody r in GetChildsRigidBody(mainTransform))
			{
				r.velocity = Vector3.zero;
				r.angularVelocity = Vector3.zero;
			}
		}

		/// <summary>
		/// Child bodies within radius of the hit point p are pushed at speed, away from the origin o.
		/// </summary>
		public static void SetVelocityToAllChildsInRadiusOfPosition(Transform mainTransform, Vector3 o, Vector3 p, float speed, float radius)
		{
			foreach (Rigidbody r in GetChildsRigidBody(mainTransform))
			{
				if (Vector3.Distance(r.transform.position, p) <= radius) r.velocity = speed * (r.transform.position - o).normalized;
			}
		}

		//--------[PROJECTILES]
		public const float BLAST_RADIUS = 5.0f;

		/// <summary>
		/// The first solid surface on the way from one point to the next; triggers let it through.
		/// </summary>
		public static bool GetHitOnTheWay(Vector3 from, Vector3 to, out RaycastHit hit)
		{
			hit = new RaycastHit();
			return to != from && Physics.Raycast(new Ray(from, to - from), out hit, Vector3.Distance(from, to), Physics.DefaultRaycastLayers, QueryTriggerInteraction.Ignore);
		}

		/// <summary>
		/// Every living enemy within BLAST_RADIUS of point is shot by weapon from there.
		/// </summary>
		public static void Explode(GenericWeapon weapon, Vector3 point, float strikeSpeed, string zone)
		{
			foreach (RALNEVAN.Generic.GenericEnemyBase enemy in Object.FindObjectsOfType<RALNEVAN.Generic.GenericEnemyBase>())
			{
				if (!enemy.GetDead() && Vector3.Distance(enemy.transform.position, point) <= BLAST_RADIUS)
				{
					enemy.GetShooted(weapon, point, enemy.transform.position, strikeSpeed, weapon.Damage, zone);
				}
			}
		}

		//--------[DIFFICULTY]
		/// <summary>
		/// The game has one difficulty, so damage is taken as it is.
		/// </summary>
		public static float GetDifficultyMultiplier()
		{
			return 1.0f;
		}
	}
}
