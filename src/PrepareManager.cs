/*
 * Runs a two-phase startup: each registered object is prepared in registration order, then each is
 * told preparation is complete, and only then is the static flag raised.
 */
using System.Collections.Generic;
using UnityEngine;

public class PrepareManager : MonoBehaviour
{
	public static bool finished = false;
	#region Preparable Objects
	private static List<PreparableObject> objects = new List<PreparableObject>();
	#endregion

	#region Preparable Objects interface
	public static void Register(PreparableObject obj)
	{
		objects.Add(obj);
	}

	public static void UnRegister(PreparableObject obj)
	{
		objects.Remove(obj);
	}
	#endregion

	void Start()
	{	
		for (int i = 0; i < objects.Count; i++)
		{
			Debug.Log("Preparing: " + objects[i]);
			objects[i].Prepare();
		}

		Debug.Log("All prepared and start to notify.");

		foreach (var obj in objects)
		{
			obj.OnAllPrepared();
		}

		Debug.Log("All notified.");
		finished = true;
	}

	/// <summary>
	/// Clearing the static list and flag keeps stale registrations from a destroyed scene out of
	/// the next run.
	/// </summary>
	void OnDestroy()
	{
		objects.Clear();
		finished = false;
	}
}
