using UnityEngine;

/// <summary>
/// The story scene "Intro": a part per StoryPart, each a few picture frames, with the Next and
/// Skip buttons.
/// </summary>
public static class IntroScene {
	public static void Build() {
		Managers.Build();
		Ui.Camera("Main Camera", null).tag = "MainCamera";
		var intro = Host.Add<Intro>("Intro", null);
		intro.parts = new GameObject[(int)StoryPart.Episode7 + 1];
		for (var i = 0; i < intro.parts.Length; i++) {
			intro.parts[i] = Host.Obj(((StoryPart)i).ToString(), intro.transform);
			for (var f = 1; f <= 3; f++)
				Ui.Sprite("Frame" + f, intro.parts[i].transform).spriteName = (StoryPart)i + "_" + f;
		}
		Button.Make("Next", intro.transform, intro.OnNextClick);
		Button.Make("Skip", intro.transform, intro.OnSkipClick);
	}
}
