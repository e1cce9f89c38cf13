/// <summary>
/// A mob prefab and how many of it can be alive at once, the size of its pool.
/// </summary>
public class EnemyInfo {
	public Enemy prefab;
	public int maxCount;

	public EnemyInfo(Enemy prefab, int maxCount) {
		this.prefab = prefab;
		this.maxCount = maxCount;
	}
}
