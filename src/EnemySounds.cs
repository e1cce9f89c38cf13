/*
 * Routes the ApplyDamageSound animation tag to this enemy's attack group so overlapping attack
 * sounds are capped, while every other tag plays ungrouped through the base handler.
 */
using SmoothMoves;
using UnityEngine;

[RequireComponent(typeof(Enemy))]
public class EnemySounds : AnimationSounds
{
   public SoundGroup attackGroup;
   public SoundGroup voiceGotHitGroup;

   protected override void OnAnimationEvent(UserTriggerEvent triggerEvent)
   {
      if (triggerEvent.tag.Equals("ApplyDamageSound"))
      {
         PlayForTag(triggerEvent.tag, attackGroup);
      }
      else
      {
         base.OnAnimationEvent(triggerEvent);
      }
   }
}
