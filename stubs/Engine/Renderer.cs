// Stand-in for Unity's Renderer and its kinds (MeshRenderer, SkinnedMeshRenderer, TrailRenderer, ParticleSystemRenderer): an on/off flag and a material.
namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled { get; set; } = true;

		Material m_material;

		// Reading gives this renderer its own copy of the assigned material the first time (as Unity
		// does), so changes through it touch no other renderer; writing assigns a material.
		public Material material
		{
			get
			{
				if (m_material != null && !ReferenceEquals(m_material.owner, this))
				{
					m_material = new Material(m_material);
					m_material.owner = this;
				}
				return m_material;
			}
			set { m_material = value; }
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class SkinnedMeshRenderer : Renderer
	{
	}

	public class ParticleSystemRenderer : Renderer
	{
	}

	public class TrailRenderer : Renderer
	{
		// A trail keeps no points here, so clearing it has nothing to drop.
		public void Clear()
		{
		}
	}
}
