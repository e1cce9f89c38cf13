/*
 * Plays the visual and sound sequence of a psy explosion. StartEffect scales the collider to the
 * area from Balance and plays spawn, then idle for the given duration, then death. Animation
 * trigger tags starting with Appear or Signal fire the landing and signal particles. The launch
 * sound's id is kept so that sound can be stopped when the explosion ends.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using Random = UnityEngine.Random;

public class PsyExplosion : MonoBehaviour
{
	public ParticleSystem signal;
	public ParticleSystem finalExplosion;
	public TweenScale colliderScale;
   public SmoothMoves.BoneAnimation anim;
   public ParticleSystem landExplosion;
   public AudioClip disapearSound;
   public AudioClip launchSound;

   private void Awake()
   {
      anim.RegisterUserTriggerDelegate(OnAnimationEvent);
   }

   public IEnumerator StartEffect(float duration)
   {
      float area = Balance.GetCurrent("psy.area");
      colliderScale.to = Vector3.one * area;
      colliderScale.gameObject.SetActive(true);
      int launchSoundId = AudioManager.Play(launchSound);
      anim.Play("spawn");
      // Indexing anim by clip name gives that animation's length, so each wait lasts exactly one
      // play of the clip.
      yield return new WaitForSeconds(anim["spawn"].length);
      anim.Play("idle");
      yield return new WaitForSeconds(duration);
      anim.Play("death");
	  // Removing the collider object stops further hits before the death animation plays.
	  Destroy(colliderScale.gameObject);
	  finalExplosion.Play();
      // The launch sound is stopped only if its pooled player has not been reused since.
      AudioManager.StopById(launchSoundId);
      AudioManager.PlayShot(disapearSound);
	  yield return new WaitForSeconds(anim["death"].length);
	}

   private void OnAnimationEvent(SmoothMoves.UserTriggerEvent triggerEvent)
   {
      if (triggerEvent.tag.StartsWith("Appear"))
      {
         landExplosion.Play();
      }
      if (triggerEvent.tag.StartsWith("Signal"))
      {
         signal.Play();
      }
   }
}
