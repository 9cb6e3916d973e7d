/*
 * Runs shooter level 3 with its three zombies, guard, decoy, wall and respawner, and checks the
 * enemy side of the game. The checks cover zombie pathing and animation, damage and death,
 * respawning, randomized looks, attack triggers and the kill counters. Each test steps the level
 * through the ShooterScene helper `s` and reads the results off components, the HUD message and
 * the static BasicCounters. The static counters survive between tests, so the kill tests compare
 * them with a value taken at the start rather than with a fixed number.
 */
using System.Collections.Generic;
using Example;
using RALNEVAN.Generic;
using RALNEVAN.OneClickWeaponCreator;
using UnityEngine;
using UnityEngine.AI;
using Xunit;

namespace Tests
{
	public class EnemyTests : Level
	{
		public EnemyTests() : base(3)
		{
		}

		/// <summary>
		/// Returns the first clip the Character's Animation is playing, checked in this fixed
		/// order, or null when none of the five plays.
		/// </summary>
		static string Clip(MecanimEnemy zombie)
		{
			Animation clips = zombie.transform.Find("Character").GetComponent<Animation>();
			return System.Array.Find(new[] { "Walk", "Attack_1", "Shooted_1", "Run", "Idle" }, clips.IsPlaying);
		}

		/// <summary>A pooled bullet of the selected weapon, launched, that a trigger can be given.</summary>
		Collider Bullet()
		{
			// Takes the first bullet in the pool, activates it and launches it from the selected
			// weapon, so that a trigger handler can be given a live bullet with a linked weapon.
			GenericPhyBullet bullet = ShooterScene.Pool<GenericPhyBullet>("PHY_BULLETS")[0];
			bullet.gameObject.SetActive(true);
			bullet.ShootBullet(s.player, s.player.GetActualWeaponLaunchZone().parent.GetComponent<GenericWeapon>(), 4, 0, Quaternion.identity);
			return bullet.GetComponent<Collider>();
		}

		[Fact]
		public void ZombiesHeadForTheDecoyThenRunWalkAndAttackThePlayer()
		{
			s.Steps(3);
			MecanimEnemy zombie = s.Zombies()[0];
			// After 3 s the first zombie waits about 2 units from the decoy. Once the decoy is
			// disabled, it runs toward the player.
			Assert.InRange(Vector3.Distance(zombie.transform.position, s.decoy.transform.position), 1.9f, 2.1f);

			s.decoy.gameObject.SetActive(false);
			s.Steps(0.5f);
			Assert.Equal("Run", Clip(zombie));
			// It runs until its z drops to 9 or below, then walks at under 2.5, and it attacks
			// once it is 1.9 to 2.2 units from the player.
			while (zombie.transform.position.z > 9)
			{
				s.Step();
			}
			s.Steps(0.2f);
			Assert.Equal("Walk", Clip(zombie));
			Assert.True(zombie.GetComponent<NavMeshAgent>().velocity.magnitude < 2.5f);
			while (Clip(zombie) != "Attack_1")
			{
				s.Step();
			}
			Assert.InRange(Vector3.Distance(zombie.transform.position, s.player.transform.position), 1.9f, 2.2f);
		}

		[Fact]
		public void BulletsKillZombiesOnceAndTheHudCountsThem()
		{
			s.decoy.gameObject.SetActive(false);
			int before = BasicCounters.NUM_KILLED_ENEMIES_SINCE_START;
			s.Steps(2);
			Host.HoldMouse(0, true);
			s.Steps(3);
			Host.HoldMouse(0, false);
			Assert.All(s.Zombies(), z => Assert.True(z.GetDead()));
			// Three seconds of fire kill all three zombies, so the since-start counter rises by
			// exactly 3. The message uses the per-scene count.
			Assert.Equal(before + 3, BasicCounters.NUM_KILLED_ENEMIES_SINCE_START);
			Assert.Equal("YOU HAVE KILLED " + BasicCounters.NUM_KILLED_ENEMIES_PER_SCENE + " ZOMBIE!", s.Message());
			Assert.NotEmpty(GameObject.Find("_PARTICLES").transform);
		}

		[Fact]
		public void GrenadesAndMissilesBurstOnTheWallAndHurtTheEnemiesNearIt()
		{
			GeneralEnemiesHealth guard = s.guard.GetComponent<GeneralEnemiesHealth>();
			s.guard.transform.position = new Vector3(0, 0, 17);
			// Going back two weapons from the first selects the grenade launcher, and a step
			// forward selects the missile weapon. Each burst takes 25 from the guard placed near
			// the wall: 100 to 75 to 50.
			ShooterScene.Scroll(-1);
			ShooterScene.Scroll(-1);
			s.Fire(0.3f);
			Host.Run(1.5f);
			Assert.Equal(1, s.wall.transform.childCount);
			Assert.Equal(75, guard.currentHealth);

			ShooterScene.Scroll(1);
			s.Fire(0.4f);
			Host.Run(1);
			Assert.Equal(50, guard.currentHealth);
			Assert.DoesNotContain(ShooterScene.Pool<GenericMisil>("_MISILS"), m => m.GetIsWorking());
		}

		[Fact]
		public void AReloadCountsTheKillsOfTheSceneFromZero()
		{
			s.Zombies()[0].Kill(null, Vector3.zero, Vector3.zero, 0, false);
			int sinceStart = BasicCounters.NUM_KILLED_ENEMIES_SINCE_START;
			ShooterScene.Press(KeyCode.R);
			s.RunUntilLoaded(3);
			// A reload through R zeroes the per-scene count but keeps the since-start count.
			Assert.Equal(0, BasicCounters.NUM_KILLED_ENEMIES_PER_SCENE);
			Assert.Equal(sinceStart, BasicCounters.NUM_KILLED_ENEMIES_SINCE_START);
		}

		[Fact]
		public void AHitTakesLifeDividedByResistanceAndPlaysTheHitState()
		{
			MecanimEnemy zombie = s.Zombies()[0];
			zombie.resistance = 2;
			// With resistance 2, seven bullet triggers leave the zombie alive and playing its hit
			// clip, and the eighth kills it.
			for (int i = 0; i < 7; i++)
			{
				zombie.SendMessage("OnTriggerEnter", Bullet());
			}
			Assert.False(zombie.GetDead());
			Assert.Equal("Shooted_1", Clip(zombie));
			zombie.SendMessage("OnTriggerEnter", Bullet());
			Assert.True(zombie.GetDead());
		}

		[Fact]
		public void ADeadZombieStopsFreesItsBodiesAndComesBackWhole()
		{
			MecanimEnemy zombie = s.Zombies()[0];
			Transform piece = zombie.transform.Find("MeatPiece 2");
			int before = BasicCounters.NUM_KILLED_ENEMIES_SINCE_START;
			zombie.Kill(null, zombie.transform.position, zombie.transform.position, 10, true);
			// A second Kill on a dead zombie must not count again, so the counter rises by 1.
			zombie.Kill(null, zombie.transform.position, zombie.transform.position, 10, true);
			s.Step();
			Assert.Equal(before + 1, BasicCounters.NUM_KILLED_ENEMIES_SINCE_START);
			Assert.False(zombie.GetComponent<NavMeshAgent>().enabled);
			Assert.False(zombie.GetComponent<CharacterController>().enabled);
			Assert.False(zombie.GetComponent<CapsuleCollider>().enabled);
			Assert.False(zombie.transform.Find("EnemyKillerElement").gameObject.activeSelf);
			Assert.False(zombie.transform.Find("Character").gameObject.activeSelf);
			Assert.Null(piece.parent);
			Assert.False(piece.GetComponent<Rigidbody>().isKinematic);
			// Death disables the agent, controller, collider, attack element and Character, and
			// detaches the meat pieces as non-kinematic bodies thrown upward.
			Assert.True(piece.GetComponent<Rigidbody>().velocity.y > 0);

			zombie.transform.position = new Vector3(5, 0, 5);
			// The zombie is still dead at 1.9 s. Its respawn time lies between 2 and 3, and it
			// comes back within 0.2 of the respawner with its pieces reattached and kinematic.
			s.Steps(1.9f);
			Assert.True(zombie.GetDead());
			while (zombie.GetDead())
			{
				s.Step();
			}
			Assert.True(Vector3.Distance(s.respawner.transform.position, zombie.transform.position) < 0.2f);
			Assert.True(zombie.transform.Find("Character").gameObject.activeSelf);
			Assert.True(zombie.GetComponent<CapsuleCollider>().enabled);
			Assert.Equal(zombie.transform, piece.parent);
			Assert.True(piece.GetComponent<Rigidbody>().isKinematic);
			Assert.InRange(zombie.respawnTime, 2, 3);
		}

		[Fact]
		public void AWeaponThatForbidsMeatExplosionsLeavesTheBodyWhole()
		{
			GenericWeapon weapon = s.player.GetActualWeaponLaunchZone().parent.GetComponent<GenericWeapon>();
			weapon.MeatExplosionAllowed = false;
			foreach (MecanimEnemy zombie in s.Zombies())
			{
				zombie.Kill(weapon, Vector3.zero, Vector3.zero, 10, true);
				Assert.True(zombie.transform.Find("Character").gameObject.activeSelf);
				// When the weapon forbids meat explosions, the Character stays active and the meat
				// pieces stay children of the body.
				Assert.NotNull(zombie.transform.Find("MeatPiece 1"));
			}
		}

		[Fact]
		public void TheRespawnerMakesItsEnemiesAtItsPlaceAndHandsOnTheGeneralTarget()
		{
			List<MecanimEnemy> zombies = s.Zombies();
			Assert.Equal(3, zombies.Count);
			Assert.All(zombies, z => Assert.Equal("Zombie", z.name));
			Assert.All(zombies, z => Assert.Equal(5000, z.detectionDistance));
			Assert.Equal("_ENEMIES", zombies[0].transform.parent.name);

			EnemyRespawner respawner = new GameObject("Respawner").AddComponent<EnemyRespawner>();
			respawner.gameObject.AddComponent<MeshRenderer>();
			respawner.enemyPrefab = s.respawner.enemyPrefab;
			respawner.maxEnemies = 1;
			respawner.hasGeneralTarget = true;
			respawner.generalTarget = new Vector3(-30, 0, 0);
			respawner.timerBeforeTakePlayerAsTarget = 2;
			respawner.transform.position = new Vector3(0, 0, 20);
			// The new respawner allows one enemy. After 1 s its zombie, the fourth, has moved
			// toward the general target at x -30. After 2 more s, once the 2 s timer has passed,
			// it moves back toward the player, with z under 20 and a positive x velocity.
			s.Steps(1);
			MecanimEnemy zombie = s.Zombies()[3];
			Assert.True(zombie.transform.position.x < -3);
			s.Steps(2);
			Assert.True(zombie.transform.position.z < 20 && zombie.GetComponent<NavMeshAgent>().velocity.x > 0);
		}

		[Fact]
		public void RandomizersTurnFlipAndDressEachEnemyAndOnlyLogAnEmptyList()
		{
			List<string> looks = s.Zombies().ConvertAll(z => z.transform.Find("Character").GetComponent<Renderer>().sharedMaterial.name + z.transform.Find("Character").GetComponent<SkinnedMeshRenderer>().sharedMesh.name);
			// The three zombies must not all share one material and mesh, and every Character must
			// be turned about y.
			Assert.True(new HashSet<string>(looks).Count > 1);
			Assert.All(s.Zombies(), z => Assert.NotEqual(0, z.transform.Find("Character").localEulerAngles.y));

			GameObject bare = new GameObject("Bare");
			bare.AddComponent<SkinnedMeshRenderer>();
			EnemyRandomizer randomizer = bare.AddComponent<EnemyRandomizer>();
			// An object without any mesh or material lists is randomized; the calls must leave its
			// renderer with no material.
			randomizer.baseMesh = bare;
			randomizer.RandomizeEnemy();
			bare.AddComponent<MaterialRandomizer>().RandomizeMaterial();
			Assert.Null(bare.GetComponent<Renderer>().sharedMaterial);
		}

		[Fact]
		public void TheAttackElementHurtsOnlyThePlayer()
		{
			EnemyKillerElement killer = s.Zombies()[0].GetComponentInChildren<EnemyKillerElement>();
			// A trigger from the wall leaves the player at 100; the player's collider costs one
			// zombie's damageWhenAttack.
			killer.SendMessage("OnTriggerEnter", s.wall);
			Assert.Equal(100, s.player.GetLife());
			killer.SendMessage("OnTriggerEnter", s.player.CharacterRigidBodyCollider);
			Assert.Equal(100 - s.Zombies()[0].damageWhenAttack, s.player.GetLife());
		}

		[Fact]
		public void TheGuardAttacksThePlayerInItsTriggerEveryTimeBetweenAttacks()
		{
			s.player.transform.position = s.guard.transform.position + new Vector3(1, 0, 0);
			s.Steps(1.1f);
			// Standing 1 unit from the guard costs 15 life within 1.1 s. Once the player is moved
			// far away, a further second costs nothing.
			Assert.Equal(85, s.player.GetLife());
			s.player.transform.position = new Vector3(20, 0, -20);
			s.Steps(1);
			Assert.Equal(85, s.player.GetLife());
		}

		[Fact]
		public void TheGuardsHealthTakesWholePointsDiesAndIsReadyToRespawnAfterItsTime()
		{
			GeneralEnemiesHealth health = s.guard.GetComponent<GeneralEnemiesHealth>();
			// This GetShooted call leaves health at 100, while a bullet trigger takes 25. After a
			// kill, health reads 0 and respawning is allowed only between 2.9 s and 3.1 s later.
			s.guard.GetShooted(null, Vector3.zero, Vector3.zero, 40, 0.9f, "test");
			Assert.Equal(100, health.currentHealth);
			s.guard.SendMessage("OnTriggerEnter", Bullet());
			Assert.Equal(75, health.currentHealth);
			s.guard.Kill(null, Vector3.zero, Vector3.zero, 0, false);
			Assert.True(s.guard.GetDead());
			Assert.Equal(0, health.currentHealth);
			s.Steps(2.9f);
			Assert.False(s.guard.GetCanBeRespawned());
			s.Steps(0.2f);
			Assert.True(s.guard.GetCanBeRespawned());
			s.guard.Resurrect(s.respawner.transform.position);
			Assert.False(s.guard.GetDead());
			Assert.Equal(100, health.currentHealth);
			Assert.Equal(s.respawner.transform.position, s.guard.transform.position);
		}

		[Fact]
		public void WithThePlayerGoneTheZombiesWanderOffWithoutErrors()
		{
			s.Steps(1);
			NavMeshAgent agent = s.Zombies()[0].GetComponent<NavMeshAgent>();
			Vector3 decoy = agent.destination;
			// Errors captures everything written to the error stream while the player is destroyed
			// and 10 s are run. The zombies must change destination without logging anything.
			string errors = Errors(() =>
			{
				Object.Destroy(s.player.gameObject);
				Host.Run(10);
			});
			Assert.Equal("", errors);
			Assert.NotEqual(decoy, agent.destination);
		}

		[Fact]
		public void TheDecoyHandlerAnswersAWorkingDecoyInRangeOrTooFar()
		{
			DecoyHandler handler = DecoyHandler.Singleton;
			// The active decoy is returned for a query from (0, 0, 30); a query from (0, 0, 10),
			// or any query after the decoy is disabled, gets TOO_FAR_POSITION.
			Assert.Equal(s.decoy.transform.position, handler.GetNearDecoyPosition(new Vector3(0, 0, 30)));
			Assert.Equal(BasicDefines.TOO_FAR_POSITION, handler.GetNearDecoyPosition(new Vector3(0, 0, 10)));
			s.decoy.gameObject.SetActive(false);
			Assert.Equal(BasicDefines.TOO_FAR_POSITION, handler.GetNearDecoyPosition(new Vector3(0, 0, 30)));
		}
	}
}
