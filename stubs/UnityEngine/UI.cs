// Plain stand-in for the Unity engine's UI: Graphic, Image, Text and Outline hold what the
// scripts set; CrossFadeAlpha tweens the CanvasRenderer's alpha frame by frame.
using System;
using System.Collections;

namespace UnityEngine
{
	public class Canvas : Behaviour
	{
	}

	public class CanvasRenderer : Component
	{
		private float alpha = 1;

		public float GetAlpha()
		{
			return alpha;
		}

		public void SetAlpha(float value)
		{
			alpha = value;
		}
	}
}

namespace UnityEngine.UI
{
	[RequireComponent(typeof(CanvasRenderer))]
	public class Graphic : MonoBehaviour
	{
		public Color color = Color.white;
		[NonSerialized] private Coroutine tween;

		public CanvasRenderer canvasRenderer
		{
			get { return GetComponent<CanvasRenderer>(); }
		}

		/// <summary>
		/// Tweens the renderer's alpha to alpha over duration seconds, replacing a running tween;
		/// on an inactive object it is set at once.
		/// </summary>
		public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
		{
			StopCoroutine(tween);
			if (!gameObject.activeInHierarchy)
			{
				canvasRenderer.SetAlpha(alpha);
				return;
			}
			tween = StartCoroutine(Fade(canvasRenderer.GetAlpha(), alpha, duration));
		}

		IEnumerator Fade(float from, float to, float duration)
		{
			float elapsed = 0;
			while (elapsed < duration)
			{
				elapsed += Time.deltaTime;
				canvasRenderer.SetAlpha(from + (to - from) * Mathf.Clamp01(elapsed / duration));
				yield return null;
			}
			canvasRenderer.SetAlpha(to);
		}
	}

	public class Image : Graphic
	{
	}

	public class Text : Graphic
	{
		public string text = "";
	}

	public class Slider : MonoBehaviour
	{
		public float value;
	}

	public class Outline : MonoBehaviour
	{
		public Color effectColor = new Color(0, 0, 0, 0.5f);
	}
}
