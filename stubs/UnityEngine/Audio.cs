// Stand-in for Unity's AudioSource and AudioListener (UnityEngine); not Unity's code. Nothing is heard; what was played is kept.
using System.Collections.Generic;

namespace UnityEngine
{
	public class AudioSource : Behaviour
	{
		public List<AudioClip> played = new List<AudioClip>();

		float vol = 1f;
		bool playing, paused;
		float startedAt, pausedPosition;

		public AudioClip clip { get; set; }
		public float volume { get { return vol; } set { vol = Mathf.Clamp01(value); } }
		public float pitch { get; set; } = 1f;
		public bool mute { get; set; }
		public bool loop { get; set; }
		public float spatialBlend { get; set; }

		static float Now { get { return Time.realtimeSinceStartup; } }

		bool CanPlay { get { return enabled && gameObject.activeInHierarchy; } }

		float Length { get { return clip != null ? clip.length : 0f; } }

		public bool isPlaying
		{
			get
			{
				if (!playing || paused || !CanPlay) return false;
				if (!loop && Now - startedAt >= Length) playing = false;
				return playing;
			}
		}

		public float time
		{
			get
			{
				if (paused) return pausedPosition;
				if (!isPlaying) return 0f;
				// Elapsed time counts real seconds since Play and ignores pitch, so a 4-second
				// clip at pitch 2 still plays for 4 seconds here, while Unity would end it after
				// 2.
				float t = Now - startedAt;
				return loop && Length > 0f ? t % Length : t;
			}
			set
			{
				if (paused) pausedPosition = value;
				else startedAt = Now - value;
			}
		}

		public void Play()
		{
			if (!CanPlay || clip == null) return;
			playing = true;
			paused = false;
			startedAt = Now;
			played.Add(clip);
		}

		public void Stop() { playing = false; paused = false; }

		public void Pause()
		{
			if (!isPlaying) return;
			pausedPosition = time;
			paused = true;
		}

		public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }

		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
			if (!CanPlay || clip == null) return;
			played.Add(clip);
		}
	}

	public class AudioListener : Behaviour
	{
		public static float volume { get; set; } = 1f;
	}
}
