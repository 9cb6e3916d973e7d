// Plain stand-in for the Unity engine: Material, Renderer, Light and ParticleSystem, holders of
// what the scripts set; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Texture : Object
	{
	}

	public class Mesh : Object
	{
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;
	}

	public class Material : Object
	{
		public Texture mainTexture;
		private Dictionary<string, Color> colors = new Dictionary<string, Color>();

		public Material()
		{
			colors["_Color"] = Color.white;
		}

		internal override Object Copy()
		{
			Material copy = (Material)base.Copy();
			copy.colors = new Dictionary<string, Color>(colors);
			return copy;
		}

		/// <summary>The "_Color" property.</summary>
		public Color color
		{
			get { return GetColor("_Color"); }
			set { SetColor("_Color", value); }
		}

		public Color GetColor(string propertyName)
		{
			return colors.TryGetValue(propertyName, out Color c) ? c : default(Color);
		}

		public void SetColor(string propertyName, Color value)
		{
			colors[propertyName] = value;
		}
	}



	public class Renderer : Component
	{
		public bool enabled = true;
		public Rendering.ShadowCastingMode shadowCastingMode = Rendering.ShadowCastingMode.On;

		/// <summary>With no cameras drawing, a renderer counts as seen while it is on and active.</summary>
		public bool isVisible
		{
			get { return enabled && gameObject.activeInHierarchy; }
		}
		public Material sharedMaterial;
		[System.NonSerialized] private bool ownMaterial;

		/// <summary>This renderer's own copy of its material, made on first use.</summary>
		public Material material
		{
			get
			{
				if (!ownMaterial)
				{
					ownMaterial = true;
					sharedMaterial = sharedMaterial ? Object.Instantiate(sharedMaterial) : new Material();
				}
				return sharedMaterial;
			}
			set
			{
				ownMaterial = true;
				sharedMaterial = value;
			}
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class SkinnedMeshRenderer : Renderer
	{
		public Mesh sharedMesh;
	}

	public enum LightShadows
	{
		None,
		Hard
	}



	public class TextMesh : Component
	{
		public string text = "";
	}

	public enum PrimitiveType
	{
		Sphere,
		Cube = 3
	}



	public class Light : Behaviour
	{
		public float spotAngle = 30;
		public float intensity = 1;
		public LightShadows shadows;
	}



	public class ParticleSystem : Component
	{
		private bool playing = true;

		public bool isPlaying
		{
			get { return playing; }
		}

		/// <summary>Stops this system and, with withChildren, the systems below it.</summary>
		public void Stop(bool withChildren = true)
		{
			foreach (ParticleSystem p in withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this })
			{
				p.playing = false;
			}
		}
	}
}

namespace UnityEngine.Rendering
{
	public enum ShadowCastingMode
	{
		Off,
		On
	}
}
