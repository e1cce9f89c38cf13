using UnityEngine;

/// <summary>
/// The main menu "MainMenu", as far as leaving a level needs it: the menu with its screens, the
/// cash and the level map's label. Its level list holds the level last started.
/// </summary>
public static class MainMenuScene {
	public static void Build() {
		Managers.Build();
		Ui.Camera("Main Camera", null).tag = "MainCamera";
		var menu = Host.Add<Menu>("Menu", null);
		var t = menu.transform;
		menu.screens = new GameObject[5];
		for (var i = 0; i < 5; i++)
			menu.screens[i] = Host.Obj(((Menu.Screen)i).ToString(), t);
		menu.levels = new[] { Host.level ?? ScriptableObject.CreateInstance<ProgressLevel>() };
		menu.levelLabel = Ui.Label("LevelName", menu.screens[(int)Menu.Screen.Map].transform);
		Button.Make("Start", menu.screens[(int)Menu.Screen.Map].transform, menu.OnStartClick);
		menu.gold = Ui.Count("Gold", t);
		menu.crystal = Ui.Count("Crystal", t);
		menu.questsLabel = Ui.Label("Quests", menu.screens[(int)Menu.Screen.Quests].transform);
		menu.tutorials = new TutorialBlock[0];
	}
}
