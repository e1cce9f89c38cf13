/*
 * Defines a 960 by 540 design-space world centred on the origin, exposes its edges and a
 * scene-wide instance, fits the orthographic camera to the real screen aspect at the end of the
 * first frame, and spawns timed effects parented under a shared root. Awake must run before any
 * CreateEffect call, since effect creation reads the static instance.
 */
using System.Collections;
using UnityEngine;

public class WorldRoot : MonoBehaviour
{

	public const float gotHitLayer = -10;
	public const float dropLayer = 20;

	public const float elixirLayer = -5;
	public const float BW = 202;

	private static WorldRoot instance;
	public static WorldRoot Instance { get { return instance; } }

	public Camera mainCamera;
	public Camera uiCamera;

	public Transform effectsRoot;

	public static float H = 540;
	public static float W = 960;

	/// <summary>
	/// Edges follow from the design size, e.g. W of 960 gives Left -480 and Right 480.
	/// </summary>
	public static float Left { get { return -W / 2; } }
	public static float Right { get { return -Left; } }
	public static float Top { get { return H / 2; } }
	public static float Bottom { get { return -Top; } }

	public static float RandomY { get { return Random.Range(Bottom, Top); } }

	public static float AspectCorrection
	{
		get
		{
			// A 4:3 screen (aspect 1.333) against the 1.778 design aspect gives a correction of
			// 1.333, so the camera height becomes 720 and the full 960 width still fits.
			float currentAspect = (float)Screen.width / Screen.height;
			float originAspect = W / H;
			return originAspect / currentAspect;
		}
	}

	void Awake()
	{	
		instance = this;
	}

	IEnumerator Start()
	{
		yield return new WaitForEndOfFrame();
		SetScreen();
	}

	[ContextMenu("Set Screen")]
	void SetScreen()
	{
		// Top is half of H, so on the design aspect the camera shows exactly H units tall.
		mainCamera.orthographicSize = Top * AspectCorrection;
	}

	public static GameObject CreateEffect(Vector3 position, GameObject effectPrefab, float duration = 5)
	{
		return CreateEffect(position, Quaternion.identity, effectPrefab, duration);
	}

	public static GameObject CreateEffect(Transform emiter, GameObject effectPrefab, float duration = 5)
	{
		return CreateEffect(emiter.position, emiter.rotation, effectPrefab, duration);
	}

	public static GameObject CreateEffect(Vector3 position, Quaternion rotation, GameObject effectPrefab, float duration = 5)
	{
		GameObject effect = Instantiate(effectPrefab, position, rotation) as GameObject;
		effect.transform.parent = instance.effectsRoot;
		Destroy(effect, duration);

		return effect;
	}
}
