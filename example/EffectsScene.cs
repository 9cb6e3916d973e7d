/*
 * Builds a scene of CFX demo components, a fading UI image and two marker surfaces, then runs it
 * for a few seconds and prints the effect, translate, camera and fade state at chosen times.
 * Build's sceneLoaded handler fills the public fields. Surface links a MarkerScript to a separate
 * MarkedObjectScript that holds the material type and opacity. Play reads the fields back through
 * Report between Host.Run calls.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Example
{
	/// <summary>
	/// A looped effect with CFX_AutoStopLoopedEffect and CFX_Demo_Translate, a camera orbiting a
	/// centre, a fading image, and a surface under a marker for each material type.
	/// </summary>
	public class EffectsScene
	{
		public CFX_AutoStopLoopedEffect effect;
		public CFX_Demo_RotateCamera orbit;
		public Image fade;
		public MeshRenderer opaqueSurface, alphaSurface;

		public static EffectsScene Build()
		{
			EffectsScene s = new EffectsScene();
			// Subscribed before Host.Load(0) and never removed; Build returns s at once, so its
			// fields stay null until a scene load has run this handler.
			SceneManager.sceneLoaded += (scene, mode) =>
			{
				GameObject explosion = new GameObject("Explosion");
				s.effect = explosion.AddComponent<CFX_AutoStopLoopedEffect>();
				explosion.AddComponent<CFX_Demo_Translate>();
				new GameObject("Sparks").AddComponent<ParticleSystem>().transform.parent = explosion.transform;

				s.orbit = new GameObject("DemoCamera").AddComponent<CFX_Demo_RotateCamera>();
				// The camera starts 10 units back and 2 up from this centre, which stays at the
				// origin.
				s.orbit.rotationCenter = new GameObject("Center").transform;
				s.orbit.transform.position = new Vector3(0, 2, -10);

				GameObject fadeObject = new GameObject("GameOverFade");
				s.fade = fadeObject.AddComponent<Image>();
				// Fadein is handed the same Image whose canvas renderer alpha Report prints.
				fadeObject.AddComponent<Fadein>().image = s.fade;

				s.opaqueSurface = Surface("OpaqueMarker", 0, 0.4f);
				s.alphaSurface = Surface("AlphaMarker", 1, 0.4f);
			};
			Host.Load(0);
			return s;
		}

		static MeshRenderer Surface(string name, int materialType, float opacity)
		{
			// The marker and the object it points at are separate root objects. Only the Surface
			// child with its renderer is parented under the marker, and Play prints that parent's
			// name.
			GameObject marker = new GameObject(name);
			MarkedObjectScript marked = new GameObject(name + "Object").AddComponent<MarkedObjectScript>();
			// Build passes type 0 for the opaque surface and type 1 for the alpha surface, both at
			// opacity 0.4.
			marked.materialType = materialType;
			marked.surfaceOpacity = opacity;
			marker.AddComponent<MarkerScript>().objectScript = marked;
			GameObject surface = new GameObject("Surface");
			surface.transform.parent = marker.transform;
			surface.AddComponent<SurfaceScript>();
			return surface.AddComponent<MeshRenderer>();
		}

		void Report(string when)
		{
			Console.WriteLine("{0}: effect {1}, translate {2}, camera at {3}, fade alpha {4:F2}", when,
				effect.GetComponent<ParticleSystem>().isPlaying ? "playing" : "stopped",
				effect.GetComponent<CFX_Demo_Translate>().enabled ? "on" : "off", orbit.transform.position, fade.canvasRenderer.GetAlpha());
		}

		public static void Play()
		{
			EffectsScene s = Build();
			Host.Frame();
			foreach (MeshRenderer surface in new[] { s.opaqueSurface, s.alphaSurface })
			{
				Console.WriteLine("{0}: {1} {2}", surface.transform.parent.name, surface.sharedMaterial.name, surface.sharedMaterial.color);
			}
			s.Report("t=0");
			// The Run durations add up, so the labels are cumulative times: 0.1 s, then 1 s, then
			// 3 s.
			Host.Run(0.1f);
			s.Report("t=0.1");
			Host.Run(0.9f);
			s.Report("t=1");
			Host.Run(2);
			s.Report("t=3");
			// rotating is a static field, so turning it off affects every CFX_Demo_RotateCamera,
			// not only orbit.
			CFX_Demo_RotateCamera.rotating = false;
			// Disabling and then re-enabling makes Unity call the component's OnDisable and then
			// its OnEnable.
			s.effect.enabled = false;
			s.effect.enabled = true;
			s.effect.GetComponent<CFX_Demo_Translate>().enabled = true;
			// After the toggles, two more seconds bring the cumulative time to 5 s, and the
			// following second brings it to 6 s.
			Host.Run(2);
			s.Report("re-enabled, rotating off, t=5");
			Host.Run(1);
			s.Report("t=6");
		}
	}
}
