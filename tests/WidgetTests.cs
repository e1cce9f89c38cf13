using UnityEngine;
using Xunit;

public class WidgetTests {
	[Fact]
	public void OverkillShowsHighestStageWithVoice() {
		var log = SceneFlowTests.Start("MainMenu");
		Host.StartLevel(Host.ReadLevel(QuestTests.level5));
		log.Clear();
		var sprite = GameMenu.instance.overkill.sprite;
		GameMenu.ShowOverkill(9);
		Assert.Null(sprite.spriteName);
		GameMenu.ShowOverkill(15);
		GameMenu.ShowOverkill(12);
		Assert.Equal("Brutal", sprite.spriteName);
		GameMenu.ShowOverkill(70);
		Assert.Equal("Godlike", sprite.spriteName);
		GameMenu.ClearOverkill();
		GameMenu.ShowOverkill(10);
		Assert.Equal("GoodJob", sprite.spriteName);
		Assert.Equal(new[] { "Play: Brutal", "Play: Godlike", "Play: GoodJob" }, log);
	}

	[Fact]
	public void FadeHoldsWhileSomethingIsInside() {
		Engine.Reset();
		var fade = Host.Add<UIFade>("Fade", null);
		fade.gameObject.AddComponent<BoxCollider2D>().isTrigger = true;
		var panel = Ui.Tween<TweenAlpha>(Ui.Sprite("Panel", null).gameObject);
		panel.to = 0;
		panel.duration = 0.5f;
		fade.tweens = new[] { panel };
		var flyer = Host.Obj("Flyer", null, 500);
		flyer.AddComponent<BoxCollider2D>();
		flyer.AddComponent<Rigidbody2D>();
		var widget = panel.GetComponent<UISprite>();
		foreach (var x in new[] { 0, 500, 0 }) {
			flyer.transform.position = new Vector3(x, 0, 0);
			Engine.Run(1);
			Assert.Equal(x == 0 ? 0 : 1, widget.color.a);
		}
		Object.Destroy(flyer);
		Engine.Run(1);
		Assert.Equal(1, widget.color.a);
	}

	[Fact]
	public void ViewportAndAnchorFollowTheirCorners() {
		Engine.Reset();
		Ui.Camera("Main Camera", null).tag = "MainCamera";
		var viewport = Ui.Camera("MapCamera", null).gameObject.AddComponent<UIViewport>();
		viewport.topLeft = Host.Obj("TopLeft", null, -240, 135).transform;
		viewport.bottomRight = Host.Obj("BottomRight", null, 240, -135).transform;
		viewport.fullSize = 300;
		var anchor = Host.Add<UIResourceAnchor>("ResourcesButton", null, 300);
		anchor.moneyBlock = Ui.Label("Money", null);
		anchor.offsetX = 450;
		Engine.Step();
		var camera = viewport.GetComponent<Camera>();
		Assert.Equal(new Rect(0.25f, 0.25f, 0.5f, 0.5f), camera.rect);
		Assert.Equal(150, camera.orthographicSize);
		Assert.Equal(300, anchor.transform.localPosition.x);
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
		UICamera.hoveredObject = over.gameObject;
		Engine.Step();
		UICamera.hoveredObject = null;
		Assert.True(glow.enabled);
	}

	[Fact]
	public void EffectsRunOutRotateAndRestart() {
		Engine.Reset();
		var spark = Host.Add<ParticleSystem>("Spark", null);
		spark.gameObject.AddComponent<CFX_AutoDestructShuriken>();
		var smoke = Host.Add<ParticleSystem>("Smoke", null);
		smoke.gameObject.AddComponent<CFX_AutoDestructShuriken>().OnlyDeactivate = true;
		var wheel = Host.Add<CFX_AutoRotate>("Wheel", null);
		wheel.rotation = new Vector3(0, 0, 45);
		var holder = Host.Add<CFX_AutodestructWhenNoChildren>("Holder", null);
		var child = Host.Obj("Child", holder.transform);
		Engine.Build(() => Host.Add<CFX_ShurikenThreadFix>("Fix", null).gameObject.AddComponent<ParticleSystem>());
		var fix = Object.FindObjectOfType<CFX_ShurikenThreadFix>().GetComponent<ParticleSystem>();
		Assert.False(fix.enableEmission);
		Engine.Step();
		Engine.Step();
		Assert.True(fix.enableEmission && fix.isPlaying);

		var angle = wheel.transform.eulerAngles.z;
		Engine.Run(1);
		Assert.True(spark != null && smoke.gameObject.activeSelf && holder != null);
		Assert.Equal(angle + 45, wheel.transform.eulerAngles.z, 0.1f);
		Object.Destroy(child);
		Engine.Run(2);
		Assert.True(spark == null && !smoke.gameObject.activeSelf && holder == null);
	}
}
