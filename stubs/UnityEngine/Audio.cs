// Stand-in for the Unity engine's API, written for this project: audio state (no sound is played).
using System;

namespace UnityEngine {
	public class AudioClip : Object {
		float len;
		public float length { get { return len; } }
		// Stand-in only: a silent clip of the given length in seconds.
		public static AudioClip Create(string name, float length) { return new AudioClip { name = name, len = length }; }
	}

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public float volume = 1;
		public bool loop, playOnAwake = true;
		[NonSerialized] bool playing, paused;
		[NonSerialized] double startAt = -1;

		public float time { get; set; }
		public bool isPlaying { get { return playing && !paused; } }

		public void Play() { PlayScheduled(0); }
		public void PlayScheduled(double dspTime) {
			if (clip == null) return;
			if (time >= Length) time = 0;
			playing = true;
			paused = false;
			startAt = dspTime > AudioSettings.dspTime ? dspTime : -1;
		}
		public void Pause() { if (playing) paused = true; }
		public void Stop() { playing = paused = false; time = 0; startAt = -1; }
		/// <summary>
		/// Does nothing here, unlike Unity, where the clip plays once at the given volume alongside
		/// the source's own clip.
		/// </summary>
		public void PlayOneShot(AudioClip clip, float volumeScale) { }

		float Length { get { return clip != null ? clip.length : 0; } }

		internal override void DoEnable() { if (playOnAwake && clip != null) Play(); }
		internal override void DoDisable() { if (playing) Stop(); }
		internal override void Tick() {
			if (!playing || paused) return;
			if (startAt >= 0) {
				if (AudioSettings.dspTime < startAt) return;
				startAt = -1;
			}
			time += Time.unscaledDeltaTime;
			if (time < Length) return;
			if (loop && Length > 0) time %= Length;
			else Stop();
		}
	}

	public static class AudioSettings {
		public static double dspTime { get { return Time.realtimeSinceStartup; } }
	}
}
