// Plain stand-in for the Unity engine: SceneManager raises sceneLoaded when a scene loads; the
// host builds the scene's objects there, since there are no scene files.
using System;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode
	{
		Single
	}

	/// <summary>A scene of the build; its name is "Scene" and its index, as there are no scene files.</summary>
	public struct Scene
	{
		public int buildIndex { get; internal set; }

		public string name
		{
			get { return "Scene" + buildIndex; }
		}
	}

	public static class SceneManager
	{
		public static event Action<Scene, LoadSceneMode> sceneLoaded;

		public static Scene GetActiveScene()
		{
			return new Scene { buildIndex = World.activeScene };
		}

		/// <summary>Loads the scene at the end of the frame.</summary>
		public static void LoadScene(int sceneBuildIndex)
		{
			World.pendingScene = sceneBuildIndex;
		}

		public static void LoadScene(string sceneName)
		{
			LoadScene(int.Parse(sceneName.Substring("Scene".Length)));
		}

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
