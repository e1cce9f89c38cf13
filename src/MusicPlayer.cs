/*
 * Chooses a music sequence for the current scene and plays it as a chain of clips across two
 * AudioSources. PlayChain fades the first clip in on buffer while activeMusic fades out, then
 * swaps the two sources. Each following clip is scheduled on the DSP clock to start when the
 * previous one ends, and the last clip loops. Play restarts the chain, and MusicOff stops both
 * sources and the chain.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MusicPlayer : MonoBehaviour
{
   private const float crossFadeDuration = 1.8f;
   public AudioSource activeMusic;
   public AudioSource buffer;

   public void Play(string previousLevel = null)
   {
      if (!AccountState.IsMusicEnabled)
      {
         return;
      }
      string[] names = null;
      if (UISceneManager.IsIntro)
      {
         names = new[] {"menu_intro", "menu_loop"};
      }
      else if (UISceneManager.IsMovement)
      {
         names = new[] {"movement_intro", "movement_loop"};
      }
      else if (UISceneManager.IsMainMenu)
      {
         names = new[] {"menu_intro", "menu_loop"};
         // Returning from Intro leaves the menu chain that is already playing untouched.
         if ("Intro".Equals(previousLevel)) //if we come from Intro music already play it
         {
            names = null;
         }
      }
      else if (UISceneManager.IsGame)
      {
         int progressLevel = LevelGameManager.Level.progressLevel;
         switch (progressLevel)
         {
            // Progress levels 9, 19 and 29 get boss music.
            case 9:
            case 19:
            case 29:
               names = new[] {"boss_intro", "boss_loop"};
               break;
            default:
               // Repeated names play a loop twice in a row before moving on; only the final clip,
               // game_loop4, loops forever.
               names = new[]
               {"game_intro", "game_loop1", "game_loop1", "game_loop2", "game_loop2", "game_loop3", "game_loop4"};
               break;
         }
      }
      if (names == null)
      {
         return;
      }
      AudioClip[] clips = new AudioClip[names.Length];
		for (int index = 0; index < clips.Length; index++)
      {
         clips[index] = Resources.Load(names[index]) as AudioClip;
      }
      // Ending the running chain first keeps two chains from scheduling onto the same sources.
      StopAllCoroutines();
      StartCoroutine(PlayChain(clips));
   }

   public void MusicOn()
   {
      if (AccountState.IsMusicEnabled)
      {
         return;
      }
      AccountState.IsMusicEnabled = true;
      Play();
   }

   public void MusicOff()
   {
      if (!AccountState.IsMusicEnabled)
      {
         return;
      }
      AccountState.IsMusicEnabled = false;
      activeMusic.Stop();
      buffer.Stop();
      StopAllCoroutines();
   }

   public void SetVolume(float volume)
   {
      buffer.volume = volume;
      activeMusic.volume = volume;
   }

   private IEnumerator PlayChain(AudioClip[] clips)
   {
      buffer.Stop();
      yield return new WaitForEndOfFrame(); // it is important to wait
      int index = 0;
      buffer.clip = clips[index];
      buffer.volume = 0;
      buffer.loop = false;
      buffer.Play();
      // The next clip is due when the first one ends on the DSP clock, and each later clip adds
      // its length to this time.
      double musicStartTime = AudioSettings.dspTime + clips[index].length;
      float startTime = Time.realtimeSinceStartup;
      // Over 1.8 real seconds the old track fades from 1 to 0 and the new one from 0 to 1; at 0.9
      // s both are at 0.5.
      while (Time.realtimeSinceStartup < startTime + crossFadeDuration)
      {
         yield return new WaitForEndOfFrame();
         float t = (Time.realtimeSinceStartup - startTime)/crossFadeDuration;
         activeMusic.volume = Mathf.Lerp(1, 0, t);
         buffer.volume = Mathf.Lerp(0, 1, t);
      }
      activeMusic.Stop();
      // The stopped source is reset to full volume before it becomes the buffer.
      activeMusic.volume = 1;
      AudioSource swap = buffer;
      buffer = activeMusic;
      activeMusic = swap;

      while (index < clips.Length - 1)
      {
         index++;
         buffer.clip = clips[index];
         // Copies the active volume so that a SetVolume change carries over to the next clip.
         buffer.volume = activeMusic.volume;
         buffer.loop = (index == clips.Length - 1);
         buffer.PlayScheduled(musicStartTime);
         // Waits until 50 ms past the scheduled start before swapping. The following clip is then
         // scheduled on the source that was active before this one.
         while (AudioSettings.dspTime < musicStartTime + 0.05f)
         {
            yield return null;
         }
         musicStartTime += clips[index].length;
         swap = buffer;
         buffer = activeMusic;
         activeMusic = swap;
      }
   }
}
