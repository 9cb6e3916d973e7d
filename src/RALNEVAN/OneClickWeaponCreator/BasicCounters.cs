namespace RALNEVAN.OneClickWeaponCreator
{
	/// <summary>
	/// Killed enemies, counted by GenericEnemy.Kill.
	/// </summary>
	public static class BasicCounters
	{
		public static int NUM_KILLED_ENEMIES_SINCE_START = 0;
		public static int NUM_KILLED_ENEMIES_PER_SCENE = 0;
		public static int NUM_KILLED_ENEMIES_PER_WAVE = 0;
	}
}
