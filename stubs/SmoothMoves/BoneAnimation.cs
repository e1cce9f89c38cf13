// Stand-in for the bone animation library, written for this project. The host defines the
// clips (AddClip, Clip.AddTrigger) and bones (AddBone: child transforms). A clip plays in
// scaled time and raises its user triggers as it passes their times; a looping clip wraps.
using UnityEngine;
using System.Collections.Generic;

namespace SmoothMoves {
	public delegate void UserTriggerDelegate(UserTriggerEvent triggerEvent);

	public class UserTriggerEvent {
		public string tag;
	}

	[System.Serializable]
	public class Clip {
		public string name;
		public float length;
		// How long one play takes; setting it stretches the clip and its trigger times.
		public float time;
		public bool loop;
		public List<float> triggerTimes = new List<float>();
		public List<string> triggerTags = new List<string>();

		// time is in clip time, 0..length.
		public Clip AddTrigger(float time, string tag) {
			triggerTimes.Add(time);
			triggerTags.Add(tag);
			return this;
		}
	}

	public class BoneAnimation : MonoBehaviour {
		public List<Clip> clips = new List<Clip>();
		int playing = -1;
		int plays;
		float position;
		UserTriggerDelegate triggers;

		public Clip this[string name] {
			get { return clips.Find(c => c.name == name); }
		}

		public Clip this[int index] {
			get { return clips[index]; }
		}

		public Clip AddClip(string name, float length, bool loop = false) {
			Clip clip = new Clip { name = name, length = length, time = length, loop = loop };
			clips.Add(clip);
			return clip;
		}

		public Transform AddBone(string name) {
			Transform bone = new GameObject(name).transform;
			bone.parent = transform;
			bone.localPosition = Vector3.zero;
			bone.localRotation = Quaternion.identity;
			bone.localScale = Vector3.one;
			return bone;
		}

		public int GetClipCount() {
			return clips.Count;
		}

		public void RegisterUserTriggerDelegate(UserTriggerDelegate d) {
			triggers += d;
		}

		// Starts the clip from its beginning; an unknown name stops playing.
		public void Play(string name) {
			playing = clips.FindIndex(c => c.name == name);
			position = 0f;
			plays++;
		}

		public void CrossFade(string name, float fadeLength) {
			Play(name);
		}

		public Transform GetBoneTransform(string name) {
			return Find(transform, name);
		}

		// A hidden bone's object is inactive.
		public void HideBone(string name, bool hide) {
			Transform bone = Find(transform, name);
			if (bone != null) bone.gameObject.SetActive(!hide);
		}

		static Transform Find(Transform parent, string name) {
			foreach (Transform child in parent) {
				if (child.name == name) return child;
				Transform found = Find(child, name);
				if (found != null) return found;
			}
			return null;
		}

		void Update() {
			if (playing < 0) return;
			Clip c = clips[playing];
			float from = position;
			int play = plays;
			float duration = c.time > 0f ? c.time : c.length;
			position += duration > 0f ? Time.deltaTime * c.length / duration : 1f;
			bool end = position >= c.length;
			if (!Fire(c, from, end && !c.loop ? float.MaxValue : position, play) || !end) return;
			if (!c.loop || c.length <= 0f) {
				playing = -1;
				return;
			}
			position %= c.length;
			Fire(c, 0f, position, play);
		}

		// Raises the triggers in [from, to) while no handler has started another play.
		bool Fire(Clip c, float from, float to, int play) {
			for (int i = 0; i < c.triggerTimes.Count && play == plays; i++) {
				float t = c.triggerTimes[i];
				if (t >= from && t < to && triggers != null) triggers(new UserTriggerEvent { tag = c.triggerTags[i] });
			}
			return play == plays;
		}
	}
}
