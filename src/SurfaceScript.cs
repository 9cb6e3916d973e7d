/*
 * At start, builds this surface's material from the parent MarkerScript's objectScript settings,
 * using surfaceOpacity as its alpha.
 */
using UnityEngine;

public class SurfaceScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
		Material mat;
		if (transform.parent.GetComponent<MarkerScript> ().objectScript.materialType == 0) {
			// Instantiate copies the loaded material, so setting alpha leaves the Resources asset
			// alone; any nonzero materialType picks surfaceAlphaMaterial.
			mat = (Material)Instantiate (Resources.Load ("surfaceMaterial", typeof(Material)));
		} else {
			mat = (Material)Instantiate (Resources.Load ("surfaceAlphaMaterial", typeof(Material)));
		}
		var newColor = mat.color;
		newColor.a = transform.parent.GetComponent<MarkerScript> ().objectScript.surfaceOpacity;
		mat.color = newColor;
		gameObject.GetComponent<MeshRenderer> ().sharedMaterial = mat;
	}

}
