/*
 * Tests in-level widgets: the overkill banner keeping its highest stage and voicing each new one,
 * the powers panel fading while a drop or enemy is under it, a resource anchor following the money
 * label's width, touches held back while the pause button is pressed, and a hover script calling a
 * method on its target.
 */
using UnityEngine;
using Xunit;

public class WidgetTests {
	[Fact]
	public void OverkillShowsHighestStageWithVoice() {
		// The log is cleared after the level starts so it holds only the voices the overkill calls
		// play.
		var log = SceneFlowTests.Start("MainMenu");
		Host.StartLevel(Host.ReadLevel(QuestTests.level5));
		log.Clear();
		var sprite = GameMenu.instance.overkill.sprite;
		GameMenu.ShowOverkill(9);
		Assert.Null(sprite.spriteName);
		// Twelve after fifteen keeps Brutal and plays nothing, as the log has just three lines.
		GameMenu.ShowOverkill(15);
		GameMenu.ShowOverkill(12);
		Assert.Equal("Brutal", sprite.spriteName);
		GameMenu.ShowOverkill(70);
		Assert.Equal("Godlike", sprite.spriteName);
		GameMenu.ClearOverkill();
		// After ClearOverkill a lower count shows its stage again.
		GameMenu.ShowOverkill(10);
		Assert.Equal("GoodJob", sprite.spriteName);
		Assert.Equal(new[] { "Play: Brutal", "Play: Godlike", "Play: GoodJob" }, log);
	}

	[Fact]
	public void PowersPanelFadesWhileSomethingIsUnderIt() {
		SceneFlowTests.Start("MainMenu");
		Host.StartLevel(Host.ReadLevel(QuestTests.level5));
		Engine.Run(8);
		var panel = GameMenu.instance.powers;
		var widget = panel.GetComponent<UISprite>();
		var drop = NGUITools.AddChild(BonusGenerator.instance.gameObject, Prefabs.gold);
		var enemy = Enemy.all[0].gameObject;
		// Puts the drop under the panel, then the enemy, then nothing: alpha is 0.3 for the first
		// two and 1 for the last.
		foreach (var under in new[] { drop, enemy, null }) {
			drop.transform.position = under == drop ? panel.transform.position : Vector3.zero;
			enemy.transform.position = under == enemy ? panel.transform.position : new Vector3(300, 0);
			Engine.Run(1);
			Assert.Equal(under == null ? 1 : 0.3f, widget.color.a, 3);
		}
		drop.transform.position = panel.transform.position;
		Engine.Run(1);
		// A drop destroyed while under the panel no longer keeps it faded.
		Object.Destroy(drop);
		Engine.Run(1);
		Assert.Equal(1, widget.color.a);
	}

	[Fact]
	public void AnchorFollowsTheMoneyBlock() {
		Engine.Reset();
		var anchor = Host.Add<UIResourceAnchor>("ResourcesButton", null, 300);
		anchor.moneyBlock = Ui.Label("Money", null);
		anchor.offsetX = 450;
		Engine.Step();
		Assert.Equal(300, anchor.transform.localPosition.x);
		// With offset 450 and a money width of 200 the anchor sits at 450 - 200 = 250.
		anchor.moneyBlock.width = 200;
		Engine.Step();
		Assert.Equal(250, anchor.transform.localPosition.x);
	}

	[Fact]
	public void BlockerBetaAndHoverScript() {
		SceneFlowTests.Start("MainMenu");
		Assert.Null(GameObject.Find("Beta"));
		Host.StartLevel(Host.ReadLevel(QuestTests.level5));
		Engine.Run(8);
		// While Pause is held, the touch harms none of the three living enemies; after release the
		// same held touch brings the count below three.
		Host.Send("Pause", "OnPress", true);
		Host.Touch(new Vector3(-248, 0));
		Engine.Run(2);
		Assert.Equal(3, Enemy.all.FindAll(e => !e.IsDead).Count);
		Host.Send("Pause", "OnPress", false);
		Engine.Run(2);
		Assert.True(Enemy.all.FindAll(e => !e.IsDead).Count < 3);

		var over = Host.Add<UIOverScript>("Over", null);
		var glow = Ui.Tween<TweenAlpha>(Ui.Sprite("Glow", null).gameObject);
		over.target = glow.gameObject;
		over.functionName = "PlayForward";
		Engine.Step();
		Assert.False(glow.enabled);
		// One step of hovering calls PlayForward on the tween, which stays enabled after the hover
		// ends.
		UICamera.hoveredObject = over.gameObject;
		Engine.Step();
		UICamera.hoveredObject = null;
		Assert.True(glow.enabled);
	}
}
