using UnityEngine;

/// <summary>
/// The survival scene "Survival": the campaign's scene with survival's manager and its generated
/// waves. The level is the scene's own, as nothing hands one over.
/// </summary>
public static class SurvivalScene {
	public static void Build() {
		GameScene.Build<SurvivalGameManager, GeneratedLevelSpawn>().level = ScriptableObject.CreateInstance<SurvivalLevel>();
	}
}
