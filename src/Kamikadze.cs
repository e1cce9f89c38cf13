/*
 * Runs a self-destruct enemy that flies an iTween path into the base. Its path comes either from a
 * breeder, offset by the breeder's position, or from a frog boss call path chosen by index. Both
 * routes run the private Setup, which performs the standard setup and rebuilds the move state's
 * entry actions to follow that path. On a base hit it splats the screen and shakes the camera.
 */
using UnityEngine;

public class Kamikadze : SelfDestructEnemy 
{
	public ParticleSystem trail;

	public override void Init()
	{
		base.Init();
		stateMachine[BASE_HIT].AddEntryActions(() => 
		                                       {
		                                       	UIFullscreenEffects.Splat(true);
		                                       	Util.ShakeCamera(true);
		                                       });
		
		if (UISceneManager.IsMovement)
		{
			// In movement scenes, this enemy drops coins only, never elixir.
			BonusGenerator.SetRate(customRates, DropType.Coins, 1);
			BonusGenerator.SetRate(customRates, DropType.Elixir, 0);
		}
	}
	
	
	public void Setup(Breeder breeder)
	{
		// The shift puts the path at the breeder's position, nudged 0.01 toward the camera.
		var shift = breeder.cachedTransform.position - new Vector3(0, 0, 0.01f);    
		var path = iTweenPath.GetPath("Kamikadze Path");
 		
		for(int i=0; i<path.Length; i++) path[i] += shift;
		
		Setup(path);
	}
	
	public void Setup(FrogBoss boss, int index)
	{
		var path = iTweenPath.GetPath("Kamikadze Call Path " + index);
		Setup(path);
	}
	
	void Setup(Vector3[] path)
	{
		Setup(0);
		// ClearActions drops any path action left from an earlier pooled use, so actions do not
		// stack across reuses.
		stateMachine[MOVE].ClearActions().AddEntryActions(PlayAnimationAction(MOVE), () => iTween.MoveTo(gameObject, iTween.Hash(
				        "path", path,
				        "speed", Speed,
				        "movetopath", false,
				        "orienttopath", true,
			            "looktime", 0.2f,
						"easetype", iTween.EaseType.linear)));
	}
	
	public override void Setup(float y)
	{
		base.Setup(y);
		// Sets the kamikadze 6 units closer to the camera than the standard setup leaves it.
		cachedTransform.position += new Vector3(0,0,-6);
	}
	
	protected override void Disable()
	{
		base.Disable();
		trail.Stop();
	}
}
