using UnityEngine;

namespace RALNEVAN.OneClickWeaponCreator {
/// <summary>
/// Enemy whose health, death and respawn state live in the GeneralEnemiesHealth component; this
/// class only forwards damage and attacks the player while inside its trigger.
/// </summary>
public class GeneralEnemy : RALNEVAN.Generic.GenericEnemyBase {
	
	GeneralEnemiesHealth enemyHealth;
	Animator actualAnimator;
	
	bool playerInRange;
	float timer;
	
	public float timeBetweenAttacks = 0.5f;
	public bool showOptionalWarnings = false;
	
	protected override void AwakeExtended () {
		enemyHealth = GetComponent<GeneralEnemiesHealth>();
		
		actualAnimator = GetComponent<Animator>();
		
		CheckBasicObjects();
	}
	
	protected override void GetShootedExtended(RALNEVAN.Generic.GenericWeaponBase actualWeapon, Vector3 o, Vector3 p, float strikeSpeed, float lifeDamage) {
	
		// Damage is truncated to int, so a hit of 0.9 deals nothing.
		enemyHealth.TakeDamage((int)lifeDamage, o, "GeneralEnemy -> GetShootedExtended");
		
	}

	public override void Resurrect(Vector3 position) {
		enemyHealth.Restore();
		transform.position = position;
	}
	
	/// <summary>
	/// Respawn is allowed only once the health component reports death for at least respawnTime.
	/// </summary>
	public override bool GetCanBeRespawned() {
		if( enemyHealth.IsDead && enemyHealth.DeadTime >= respawnTime )
			return true;
		
		return false;
	}
	
	public override bool GetDead() {
		return enemyHealth.IsDead;
	}

	void CheckBasicObjects () {
	 
		// Without a health component every other method would fail, so the object is switched off
		// instead.
		if(!enemyHealth) {
			Debug.Log("WARNING: you need a enemyHealth component for this enemy");
			gameObject.SetActive(false);
		}
		
		if(!actualAnimator && showOptionalWarnings) {
			Debug.Log("WARNING: there is no actualAnimator component for this enemy");
		}
		
	}
	
	void OnTriggerEnter (Collider col) {
		
		if( MainCharacter.Singleton == null )
			return;
		
		// Hurt the player if he entered
		if( col.gameObject.Equals( MainCharacter.Singleton.gameObject ) || ( MainCharacter.Singleton.CharacterRigidBodyCollider && col.Equals( MainCharacter.Singleton.CharacterRigidBodyCollider ) ) ) {
			playerInRange = true;
		 }

		// The player shooted this enemy and update life!
		GenericPhyBullet b = ( GenericPhyBullet ) col.gameObject.GetComponent( typeof(GenericPhyBullet) );
		// Bullets with no linked weapon are ignored, since damage is read from that weapon.
		if( b && b.LinkedWeapon ) {
			lastGenericWeaponBase = b.LinkedWeapon;
			
	       	enemyHealth.TakeDamage( (int)b.LinkedWeapon.Damage, b.transform.position, "GeneralEnemy -> OnTriggerEnter" );
		}
	}

	public override void Kill (RALNEVAN.Generic.GenericWeaponBase actualWeapon, Vector3 o, Vector3 p, float strikeSpeed, bool forceEnemyExplosion) {
		// A fixed 100 is applied regardless of the weapon or the explosion flag.
		enemyHealth.TakeDamage( 100, o, "GeneralEnemy -> Kill" );		
	}
	
	void OnTriggerExit (Collider col) {
		
		if( MainCharacter.Singleton == null )
			return;
		
		// Stop the player hurt if he exited.
		if( col.gameObject.Equals( MainCharacter.Singleton.gameObject ) || ( MainCharacter.Singleton.CharacterRigidBodyCollider && col.Equals( MainCharacter.Singleton.CharacterRigidBodyCollider ) ) ) {
			playerInRange = false;
		}
	 }
	
	void Update () {
	 
		if( MainCharacter.Singleton == null )
			return;
	 
        // Add the time since Update was last called to the timer.
        timer += Time.deltaTime;

        // If the player is in range
        // and the time between attacks has elapsed...
        if ( timer >= timeBetweenAttacks && playerInRange)
        {
            // ... attack.
            Attack();
        }

        // If the player has zero or less health tell the animator the player is dead.
		if( MainCharacter.Singleton.GetLife() <= 0f && actualAnimator )
        {
			// Fired every frame while the player's life is zero or less, not just once.
			actualAnimator.SetTrigger("PlayerDead");
        }
    }
    void Attack () {
		
		if( MainCharacter.Singleton == null )
			return;
		
        // Reset the timer.
        timer = 0f;
		
		if( MainCharacter.Singleton.GetLife() > 0f && enemyHealth.currentHealth > 0 ) 
        {
            // ... damage the player.
            MainCharacter.Singleton.ReceiveAttack( damageWhenAttack );
        }
    }

	
}
}
