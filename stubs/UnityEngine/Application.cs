// Stand-in for the Unity engine's API, written for this project: scene loading and the application.
namespace UnityEngine {
	public static class Application {
		public static string loadedLevelName { get; internal set; } = "";
		public static int loadedLevel { get; internal set; } = -1;
		public static void LoadLevel(string name) { Engine.LoadLevel(name); }
		public static AsyncOperation LoadLevelAsync(string name) { return Engine.LoadLevelAsync(name); }
	}

	public class AsyncOperation : YieldInstruction {
		internal int frame;
		public bool isDone { get; internal set; }
		public float progress { get; internal set; }
	}
}
