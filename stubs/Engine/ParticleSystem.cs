// Stand-in for Unity's ParticleSystem: Emit and the emission rate make world-space particles that move by their velocity and age each frame.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		public struct Particle
		{
			public Vector3 position;
			public Vector3 velocity;
			public float remainingLifetime;
		}

		// Particles a second, emitted while enableEmission is on and the system plays.
		public float emissionRate = 10f;
		public bool enableEmission = true;
		// For host/: whether the system plays while its object is active (Unity's play-on-awake).
		public bool playOnAwake = true;
		// For host/: how long a new particle lives, in seconds.
		public float startLifetime = 5f;
		public float startSpeed = 5f;
		public float startSize;
		public Color startColor;
		public Vector3 startRotation3D;

		[NonSerialized] List<Particle> live;
		[NonSerialized] float emitDebt;

		// Spread of the emission direction; fixed seed so runs repeat.

		List<Particle> particles
		{
			get { return live ?? (live = new List<Particle>()); }
		}

		public int particleCount
		{
			get { return live == null ? 0 : live.Count; }
		}

		public void Emit(int count)
		{
			Vector3 origin = transform.position;
			Vector3 forward = transform.forward;
			for (int i = 0; i < count; i++)
			{
				var jitter = new Vector3(
					(float)(UnityEngine.Random.engine.NextDouble() - 0.5) * 0.1f,
					(float)(UnityEngine.Random.engine.NextDouble() - 0.5) * 0.1f,
					(float)(UnityEngine.Random.engine.NextDouble() - 0.5) * 0.1f);
				particles.Add(new Particle
				{
					position = origin,
					velocity = (forward + jitter) * startSpeed,
					remainingLifetime = startLifetime,
				});
			}
		}

		public int GetParticles(Particle[] particles)
		{
			if (particles == null) return 0;
			int n = Math.Min(particles.Length, particleCount);
			for (int i = 0; i < n; i++) particles[i] = live[i];
			return n;
		}

		// Replaces the live particles with the first size entries; those whose lifetime is up die on the next frame.
		public void SetParticles(Particle[] particles, int size)
		{
			var list = this.particles;
			list.Clear();
			if (particles == null) return;
			int n = Math.Min(size, particles.Length);
			for (int i = 0; i < n; i++) list.Add(particles[i]);
		}

		public void Clear()
		{
			if (live != null) live.Clear();
			emitDebt = 0f;
		}

		protected internal override void EngineFrame()
		{
			float dt = Time.deltaTime;
			if (live != null)
			{
				for (int i = live.Count - 1; i >= 0; i--)
				{
					var p = live[i];
					p.remainingLifetime -= dt;
					if (p.remainingLifetime <= 0f) { live.RemoveAt(i); continue; }
					p.position = p.position + p.velocity * dt;
					live[i] = p;
				}
			}
			if (playOnAwake && enableEmission && emissionRate > 0f)
			{
				emitDebt += emissionRate * dt;
				int n = (int)emitDebt;
				if (n > 0)
				{
					emitDebt -= n;
					Emit(n);
				}
			}
		}
	}

}
