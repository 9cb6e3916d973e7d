using UnityEngine;

namespace RALNEVAN.OneClickWeaponCreator
{
	/// <summary>
	/// Tells bullet hits which decal and particle a surface takes. A surface without it takes a
	/// bullet hole and no particle.
	/// </summary>
	public class DecalAndParticleType : MonoBehaviour
	{
		//--------[TYPES]
		public enum DecalType {noDecal, bulletHole};
		public enum ParticleType {noParticle, metal, wood, ground, blood};
		public DecalType decalType = DecalType.bulletHole;
		public ParticleType particleType = ParticleType.noParticle;

		//--------[GET_TYPES]
		public static DecalType GetDecalType(Collider col)
		{
			DecalAndParticleType surface = col.GetComponent<DecalAndParticleType>();
			return surface ? surface.decalType : DecalType.bulletHole;
		}

		public static ParticleType GetParticleType(Collider col)
		{
			DecalAndParticleType surface = col.GetComponent<DecalAndParticleType>();
			return surface ? surface.particleType : ParticleType.noParticle;
		}
	}
}
