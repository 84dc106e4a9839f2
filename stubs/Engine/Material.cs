// Stand-in for Unity's Material: a shader and named colour, float and texture offset/scale properties kept in dictionaries.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		public Shader shader { get; set; }

		Dictionary<string, Color> colors = new Dictionary<string, Color>();
		Dictionary<string, float> floats = new Dictionary<string, float>();
		Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
		Dictionary<string, Vector2> scales = new Dictionary<string, Vector2>();

		// The renderer whose own copy this is (see Renderer.material).
		internal Renderer owner;

		public Material(Shader shader)
		{
			this.shader = shader;
			name = shader != null ? shader.name : "";
		}

		// Copy of a material: its shader and all its properties.
		internal Material(Material source)
		{
			shader = source.shader;
			name = source.name + " (Instance)";
			CopyPropertiesFromMaterial(source);
		}

		public Color color
		{
			set { SetColor("_Color", value); }
		}

		public Color GetColor(string name)
		{
			Color c;
			return colors.TryGetValue(name, out c) ? c : new Color(0f, 0f, 0f, 0f);
		}

		public void SetColor(string name, Color value)
		{
			colors[name] = value;
		}

		public void SetFloat(string name, float value)
		{
			floats[name] = value;
		}

		public Vector2 GetTextureOffset(string name)
		{
			Vector2 v;
			return offsets.TryGetValue(name, out v) ? v : new Vector2(0f, 0f);
		}

		public void SetTextureOffset(string name, Vector2 value)
		{
			offsets[name] = value;
		}

		public void SetTextureScale(string name, Vector2 value)
		{
			scales[name] = value;
		}

		// Takes over all of mat's properties; the shader stays.
		public void CopyPropertiesFromMaterial(Material mat)
		{
			colors = new Dictionary<string, Color>(mat.colors);
			floats = new Dictionary<string, float>(mat.floats);
			offsets = new Dictionary<string, Vector2>(mat.offsets);
			scales = new Dictionary<string, Vector2>(mat.scales);
		}
	}
}
