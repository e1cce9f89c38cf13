// Stand-in for the UI library's widgets, written for this project: they keep their state only.
using UnityEngine;

public class UIWidget : MonoBehaviour {
	public enum Pivot { Left, Center }

	public Color color = Color.white;
	public Pivot pivot = Pivot.Center;
	public int width = 100;
}

public class UILabel : UIWidget {
	public enum Effect { None, Outline }

	public string text = "";
	public Effect effectStyle;
}

public class UISprite : UIWidget {
	public string spriteName;

	public void MakePixelPerfect() {
	}
}

public class UIProgressBar : MonoBehaviour {
	float current = 1f;

	public float value {
		get { return current; }
		set { current = Mathf.Clamp01(value); }
	}
}

public class UISlider : UIProgressBar {
}
