// Plain stand-in for the Unity engine: SceneManager raises sceneLoaded when a scene loads; the
// host builds the scene's objects there, since there are no scene files.
using System;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode
	{
		Single
	}

	public struct Scene
	{
		public int buildIndex { get; internal set; }
	}

	public static class SceneManager
	{
		public static event Action<Scene, LoadSceneMode> sceneLoaded;

		internal static void RaiseLoaded(int index)
		{
			if (sceneLoaded != null)
			{
				sceneLoaded(new Scene { buildIndex = index }, LoadSceneMode.Single);
			}
		}

		internal static void ClearHandlers()
		{
			sceneLoaded = null;
		}
	}
}
