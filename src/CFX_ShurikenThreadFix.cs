using UnityEngine;
using System.Collections;

public class CFX_ShurikenThreadFix : MonoBehaviour 
{
	private ParticleSystem[] systems;
	//Coroutine needed to reactivate emissions one frame after the scene has launched, otherwise particle systems can create issues
	//This is a workaround of the Unity bug : http://fogbugz.unity3d.com/default.asp?634727_cvb110r07rob4813
	
	void Awake () 
	{
		// Only systems that are active at Awake are collected; systems added later are not
		// toggled.
		systems = GetComponentsInChildren<ParticleSystem>();
		foreach (ParticleSystem ps in systems)
		{
			ps.enableEmission = false;
		}
		StartCoroutine("WaitFrame");
	}
	
	IEnumerator WaitFrame () 
	{
		// Waits exactly one frame.
		yield return null;
		foreach (ParticleSystem ps in systems)
		{
			ps.enableEmission = true;
			// true also plays child systems.
			ps.Play(true);
		}
	}	
}
