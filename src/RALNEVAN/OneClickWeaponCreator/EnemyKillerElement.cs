/*
 * Trigger that hurts the player: when a collider named "MainCharacter" or "CharacterRigidBody"
 * enters, it sends its damage, scaled by the difficulty multiplier, to MainCharacter.Singleton.
 */
using UnityEngine;

namespace RALNEVAN.OneClickWeaponCreator {
public class EnemyKillerElement : MonoBehaviour {
	
	public bool show;

	/// <summary>
	/// The amount of health taken away per attack.
	/// </summary>
	float damageWhenAttack = 10.0f;
		
	void Start() {
		if( GetComponent<Renderer>() )
			GetComponent<Renderer>().enabled = show;
	}	
	
	public void SetDamageWhenAttack( float d ) {
		damageWhenAttack = d;
	}
	
	void OnTriggerEnter (Collider c) {
		if( c.name == "MainCharacter" || c.name == "CharacterRigidBody" ) {
			MainCharacter.Singleton.ReceiveAttack( damageWhenAttack*BasicFunctions.GetDifficultyMultiplier() );
		}
	}
}
}
