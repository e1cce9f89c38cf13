/*
 * Names the sound groups that limit how many clips of one kind may play at once, and maps each
 * group to that limit. AudioManager builds one SoundGroupInfo per enum value, sized by MaxCounts.
 * The number returned here is therefore the count of overlapping plays allowed for that group
 * before further plays are skipped.
 */
using UnityEngine;

public enum SoundGroup
{
   None,
   Test,

   CatapultBaseHit,
   RocketHit,
   BulletHit,

   VoiceGotHitKamikadze,
   VoiceGotHitScorpion,
   VoiceGotHitSnake,
   VoiceGotHitGolem,
   VoiceGotHitScreamer,
   VoiceGotHitCatapult,
   VoiceGotHitBreeder,
   VoiceGotHitEgg,
   VoiceGotHitWormBullet,
   VoiceGotHitFrog,
   VoiceGotHitIceRock, 
   VoiceGotHitHardRock,

   AttackScorpion,
   AttackScorpionCapral,
   AttackGolem,
   AttackScreamer,
   AttackCatapult,
   AttackBreeder,
   AttackSnake, 
   AttackFrog,
   GoldPickUp
}

public static class SoundGroupHelper
{ 
   /// <summary>
   /// Returns the slot count for the group. For example, RocketHit gets 1, so a second rocket hit
   /// that arrives while the first is still sounding is skipped.
   /// </summary>
   public static int MaxCounts(this SoundGroup group)
   {
      switch (group)
      {
         case SoundGroup.Test:
            return 100;
         case SoundGroup.CatapultBaseHit:
            return 3;
         case SoundGroup.RocketHit:
            return 1;
         case SoundGroup.BulletHit:
            return 5;

         case SoundGroup.VoiceGotHitKamikadze:
         case SoundGroup.VoiceGotHitScorpion:
         case SoundGroup.VoiceGotHitSnake:
         case SoundGroup.VoiceGotHitGolem:
         case SoundGroup.VoiceGotHitScreamer:
         case SoundGroup.VoiceGotHitCatapult:
         case SoundGroup.VoiceGotHitBreeder:
         case SoundGroup.VoiceGotHitEgg:
         case SoundGroup.VoiceGotHitWormBullet:
         case SoundGroup.VoiceGotHitFrog:
         case SoundGroup.VoiceGotHitIceRock: 
         case SoundGroup.VoiceGotHitHardRock:
            return 1;
         case SoundGroup.AttackScorpion:
         case SoundGroup.AttackScorpionCapral:
         case SoundGroup.AttackGolem:
         case SoundGroup.AttackScreamer:
         case SoundGroup.AttackCatapult:
         case SoundGroup.AttackBreeder:
         case SoundGroup.AttackFrog:
            return 2;
         case SoundGroup.AttackSnake:
            return 3;
         case SoundGroup.GoldPickUp:
            return 3;
         default:
            // None and any value not listed fall here. A zero-slot SoundGroupInfo never accepts a
            // play, but AudioManager bypasses the limit check for None.
            return 0;
      }
   }
}
