/*
 * Creates one shared ConfigSaver on the first LoadIfNotExists call, reading the two sensitivities
 * from PlayerPrefs. Singleton stays null until then.
 */
using UnityEngine;

namespace RALNEVAN.OneClickWeaponCreator
{
	/// <summary>
	/// Keeps the mouse sensitivities across runs, in PlayerPrefs.
	/// </summary>
	public class ConfigSaver
	{
		//--------[PARAMETERS]
		public class Parameters
		{
			public float actualXSensitibity = 2.0f;
			public float actualYSensitibity = 2.0f;
		}

		//--------[SINGLETON]
		public static ConfigSaver Singleton = null;
		public Parameters parameters = new Parameters();

		//--------[LOAD]
		public static void LoadIfNotExists()
		{
			// Later calls return early, so in-memory changes are never reloaded over.
			if (Singleton != null) return;

			Singleton = new ConfigSaver();
			// The field's 2.0 default is the fallback when no key is stored.
			Singleton.parameters.actualXSensitibity = PlayerPrefs.GetFloat("actualXSensitibity", Singleton.parameters.actualXSensitibity);
			Singleton.parameters.actualYSensitibity = PlayerPrefs.GetFloat("actualYSensitibity", Singleton.parameters.actualYSensitibity);
		}

		//--------[SAVE]
		public void SaveConfig()
		{
			// Keys must match those read in LoadIfNotExists.
			PlayerPrefs.SetFloat("actualXSensitibity", parameters.actualXSensitibity);
			PlayerPrefs.SetFloat("actualYSensitibity", parameters.actualYSensitibity);
		}
	}
}
