/// <summary>
/// Float interval; a class, so a missing range can be null.
/// </summary>
public class Range {
	public float min;
	public float max;

	public Range(float min, float max) {
		this.min = min;
		this.max = max;
	}

	/// <summary>
	/// A range of zero or negative length cannot be drawn from.
	/// </summary>
	public bool IsValid { get { return max > min; } }

	public float Random { get { return UnityEngine.Random.Range(min, max); } }
}
