// Stand-in for UnityEngine.ParticleSystem (keeps its module settings; alive on the simulated clock).
using System.Globalization;
using System.Text;

namespace UnityEngine
{
	public class ParticleSystem : Behaviour
	{
		// Blank art: a one-shot system that emits for 1 s, and its last particles live 1 s more.
		const float Duration = 1f;
		const float StartLifetime = 1f;
		const int DefaultMaxParticles = 1000;
		const float DefaultRadius = 1f;

		int maxParticles = DefaultMaxParticles;
		float radius = DefaultRadius;
		float playStart = float.NaN;

		public MainModule main { get { return new MainModule(this); } }
		public ShapeModule shape { get { return new ShapeModule(this); } }

		// Plays on awake: it starts when its object becomes active and is cleared when deactivated.
		void OnEnable()
		{
			playStart = Time.time;
		}

		void OnDisable()
		{
			playStart = float.NaN;
		}

		bool Alive()
		{
			return !float.IsNaN(playStart) && Time.time < playStart + Duration + StartLifetime;
		}

		public bool IsAlive(bool withChildren)
		{
			if (Alive())
				return true;
			if (withChildren)
				foreach (var ps in GetComponentsInChildren<ParticleSystem>(true))
					if (ps != this && ps.Alive())
						return true;
			return false;
		}

		internal override void Describe(StringBuilder sb)
		{
			if (Alive())
				sb.Append(" (playing)");
			if (radius != DefaultRadius)
				sb.Append(string.Format(CultureInfo.InvariantCulture, " radius={0:0.##}", radius));
			if (maxParticles != DefaultMaxParticles)
				sb.Append(" max=").Append(maxParticles);
		}

		public struct MainModule
		{
			readonly ParticleSystem system;

			internal MainModule(ParticleSystem system)
			{
				this.system = system;
			}

			public int maxParticles
			{
				get { return system.maxParticles; }
				set { system.maxParticles = value; }
			}
		}

		public struct ShapeModule
		{
			readonly ParticleSystem system;

			internal ShapeModule(ParticleSystem system)
			{
				this.system = system;
			}

			public float radius
			{
				get { return system.radius; }
				set { system.radius = value; }
			}
		}
	}
}
