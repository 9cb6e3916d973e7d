/*
 * Spawns short-lived impact effects where a raycast hits. AddParticle picks the effect from the
 * collider's particle type: metal gives sparks and blood gives blood, while wood, ground and
 * noParticle spawn nothing. Each effect is parented under the _PARTICLES container made in Awake
 * and destroyed after half a second.
 */
using UnityEngine;

namespace RALNEVAN.OneClickWeaponCreator
{
	public class ParticleHandler : MonoBehaviour
	{	
		//--------[PARTICLES]
		public GameObject sparkParticle;
		public GameObject bloodParticle;
		GameObject particleContainer;
		
		//--------[SINGLETON]
		public static ParticleHandler Singleton = null;
		
		//--------[AWAKE]	
		void Awake()
		{
			Singleton = this;
			
			particleContainer = new GameObject("_PARTICLES");
		}

		//--------[ADD_PARTICLE]
		public void AddParticle(RaycastHit hit)
		{	
			if (hit.collider)
			if (hit.collider.gameObject)
			{			
				   // Spawning goes through the static Singleton rather than this instance.
				   switch ( DecalAndParticleType.GetParticleType(hit.collider) )
				   {
				   case DecalAndParticleType.ParticleType.noParticle: break; 
				   case DecalAndParticleType.ParticleType.metal: ParticleHandler.Singleton.NewSpark(hit.point, hit.normal); break; 
				   case DecalAndParticleType.ParticleType.wood: break; 
				   case DecalAndParticleType.ParticleType.ground: break;
				   case DecalAndParticleType.ParticleType.blood:  ParticleHandler.Singleton.NewBlood(hit.point, hit.normal); break;
				   }
			} 		
		}

		//--------[NEW_SPARK]
		public void NewSpark(Vector3 hitPoint, Vector3 hitNormal)
		{	
			if (sparkParticle)
			{
				// Scatters each spark up to 0.15 units on every axis around the hit point, so
				// repeated hits on one spot spread out.
				Vector3 dif = new Vector3 (0.15f * Random.Range(-1.0f,1.0f), 0.15f * Random.Range(-1.0f,1.0f), 0.15f * Random.Range(-1.0f,1.0f));
				GameObject actualParticle = Instantiate(sparkParticle, hitPoint + dif, Quaternion.FromToRotation(Vector3.up, hitNormal));
				actualParticle.transform.parent = particleContainer.transform;
				// The 0.5 s lifetime means the container only ever holds recent effects.
				Destroy(actualParticle, 0.5f);
			}
		}
		
		//--------[NEW_BLOOD]
		public void NewBlood(Vector3 hitPoint, Vector3 hitNormal)
		{	
			if (bloodParticle)
			{			
				GameObject actualParticle = Instantiate(bloodParticle, hitPoint, Quaternion.FromToRotation(Vector3.up, hitNormal));
				actualParticle.transform.parent = particleContainer.transform;
				Destroy(actualParticle, 0.5f);
			}
		}
	}
}
