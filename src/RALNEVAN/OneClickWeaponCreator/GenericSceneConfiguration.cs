using UnityEngine;

namespace RALNEVAN.OneClickWeaponCreator
{
	/// <summary>
	/// A scene's settings: which camera filters PostProcessHandler switches on, and whether the
	/// game is paused. Every level holds one.
	/// </summary>
	public class GenericSceneConfiguration : MonoBehaviour
	{
		//--------[PAUSE]
		public static bool PAUSE_MODE = false;

		//--------[FILTERS]
		public bool DOFEnabled = false;
		public bool EdgeDetect = false;
		public bool SSAO = false;
		public bool SepiaTone = false;
		public bool FastBloom = false;
		public bool NoiseAndGrain = false;
		public bool GrayScale = false;

		//--------[AWAKE]
		/// <summary>
		/// Each scene, a reload included, counts its kills from 0.
		/// </summary>
		void Awake()
		{
			BasicCounters.NUM_KILLED_ENEMIES_PER_SCENE = 0;
		}
	}
}
