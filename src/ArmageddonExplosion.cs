/*
 * Holds the three explosion parts that Armageddon's coroutine plays or hides.
 */
using UnityEngine;

public class ArmageddonExplosion : MonoBehaviour
{
	public ParticleSystem landExplosion;
	public Animation whiteExplosion;
	public exSprite rocket;
}
