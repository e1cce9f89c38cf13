using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays one story part, frame by frame: parts holds an object per StoryPart whose children are
/// the frames. The intro leads to the tutorial level, an episode to the planets menu.
/// </summary>
public class Intro : MonoBehaviour {
	public static StoryPart storyPart = StoryPart.Intro;

	// set from editor
	public GameObject[] parts;
	public float frameTime = 4f;

	List<GameObject> frames = new List<GameObject>();
	int frame = -1;

	void Start() {
		int index = (int)storyPart;
		for (int i = 0; i < parts.Length; i++) {
			parts[i].SetActive(i == index);
		}
		foreach (Transform child in parts[index].transform) {
			child.gameObject.SetActive(false);
			frames.Add(child.gameObject);
		}
		OnNextClick();
	}

	public void OnNextClick() {
		if (frame >= frames.Count) {
			return;
		}
		CancelInvoke("OnNextClick");
		if (frame >= 0) {
			frames[frame].SetActive(false);
		}
		if (++frame == frames.Count) {
			Finish();
			return;
		}
		frames[frame].SetActive(true);
		Invoke("OnNextClick", frameTime);
	}

	public void OnSkipClick() {
		while (frame < frames.Count) {
			OnNextClick();
		}
	}

	void Finish() {
		if (storyPart == StoryPart.Intro) {
			UISceneManager.LoadTutorial();
		} else {
			UISceneManager.LoadMenu(MainMenuState.Planets);
		}
	}
}
