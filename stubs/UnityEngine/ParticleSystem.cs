// Stand-in for Unity's ParticleSystem (UnityEngine); not Unity's code. No particles; it holds its settings and whether it plays.
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		bool playing = true;

		public float emissionRate { get; set; } = 10f;
		public Color startColor { get; set; } = Color.white;
		public bool loop { get; set; } = true;
		public bool isPlaying { get { return playing && gameObject.activeInHierarchy; } }
		public bool isStopped { get { return !isPlaying; } }

		public void Play() { playing = true; }
		public void Stop() { playing = false; }
	}
}
