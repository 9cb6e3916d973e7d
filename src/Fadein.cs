/*
 * Each time the object is enabled, drops image alpha to zero in 0.1 seconds, waits 0.2 seconds,
 * then fades back to full over three seconds.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Fadein : MonoBehaviour {

	public Image image;

	void OnStart(){ 
		doGameOver ();

	}	
	void OnEnable(){
		doGameOver ();
	}
	
	public void doGameOver() {
		StartCoroutine ("FadeIn");
	}
	
	IEnumerator FadeIn() {
		image.CrossFadeAlpha(0,0.1f,false);
		yield return new WaitForSeconds(0.2f);
		image.CrossFadeAlpha(1, 3f, false);
		yield return null;
	}
}
