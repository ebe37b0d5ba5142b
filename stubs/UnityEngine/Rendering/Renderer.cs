// Stand-in for UnityEngine.Renderer (keeps its materials; nothing is drawn).
using System.Text;

namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled { get; set; } = true;

		// Blank art: one shared material, replaced by per-renderer copies on first access, as in Unity.
		Material[] shared = { new Material { name = "Default-Material" } };
		bool instanced;

		public Material material
		{
			get
			{
				Instance();
				return shared.Length > 0 ? shared[0] : null;
			}
		}

		public Material[] materials
		{
			get
			{
				Instance();
				return (Material[])shared.Clone();
			}
		}

		internal override void Describe(StringBuilder sb)
		{
			foreach (Material m in shared)
				if (m != null)
					m.Describe(sb);
		}

		void Instance()
		{
			if (instanced)
				return;
			instanced = true;
			for (int i = 0; i < shared.Length; i++)
				if (shared[i] != null)
					shared[i] = shared[i].Copy();
		}
	}
}
