using UnityEngine;

/// <summary>
/// Lives in scene 1, which Viewer always loads first, and loads the scene whose index Viewer left
/// in levelIndex.
/// </summary>
public class LoadLevel : MonoBehaviour {

	public static int levelIndex;

	void Start () {
		Application.LoadLevelAsync (levelIndex);
	}
}
