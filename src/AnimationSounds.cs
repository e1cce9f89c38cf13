/*
 * Plays sounds in response to animation trigger events. Awake registers a delegate with the bone
 * animation and copies the serialized tag and clip pairs into a dictionary. Each trigger's tag
 * then picks a random clip from that tag's array through AudioManager. Subclasses can override the
 * event handler to route some tags to other sound groups.
 */
using System.Linq;
using SmoothMoves;
using UnityEngine;
using System.Collections.Generic;
using Object = UnityEngine.Object;

public class AnimationSounds : MonoBehaviour
{

   [System.Serializable]
   public class SoundEvent
   {
      public string tag;
      public AudioClip[] sounds; // from configuration
   }
   public SoundEvent[] soundEvents; // serialized version
   public SmoothMoves.BoneAnimation boneAnimation;
   protected Dictionary<string, AudioClip[]> tagCache = new Dictionary<string, AudioClip[]>(); // faster runtime version

   // Register with animation event
   // Load soundEvents into actual dictionary (tagCache)
   protected virtual void Awake()
   {
      boneAnimation.RegisterUserTriggerDelegate(OnAnimationEvent);
      foreach(var soundEvent in soundEvents)
      {
        // Dictionary.Add throws on a repeated key, so each tag may appear only once in
        // soundEvents.
        tagCache.Add(soundEvent.tag, soundEvent.sounds);
      }
   }

   protected virtual void OnAnimationEvent(UserTriggerEvent triggerEvent)
   {
      PlayForTag(triggerEvent.tag);
   }

   /// <summary>
   /// Returns -1 for an unknown tag and 0 for a one-shot; otherwise it returns the pooled player id
   /// from AudioManager, which may itself be -1.
   /// </summary>
   public int PlayForTag(string tag, SoundGroup groupId = 0, bool oneShot = true)
   {
      if (!tagCache.ContainsKey(tag))
      {
         return -1;
      }
      
      if (oneShot)
      {
         AudioManager.PlayRandomShot(tagCache[tag], groupId);
         return 0;
      }
      else
      {
         return AudioManager.PlayRandom(tagCache[tag], groupId);
      }
   }

}
