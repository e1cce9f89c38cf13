/// <summary>
/// Runs a variant of the ice rock that uses "hard" animations. It takes no damage and only plays
/// its got-hit voice sound, and on reaching the base it splats the screen and shakes the camera.
/// </summary>
public class HardRock : IceRock
{
	public override void Init()
	{
		base.Init();
		stateMachine[BASE_HIT].AddEntryActions(() => 
		                                       {
		                                       	UIFullscreenEffects.Splat(true);
		                                       	Util.ShakeCamera(true);
		                                       });
	}
	
	public override void ApplyDamage(DamageEffect effect)
	{
        sounds.PlayForTag("VoiceGotHit", sounds.voiceGotHitGroup, true);
	}

	protected override string AnimationSuffix {
		get {
			return "hard";
		}
	}
}
