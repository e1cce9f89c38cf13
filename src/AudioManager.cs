/*
 * Central sound playback. One persistent instance keeps a growing pool of AudioSource players on a
 * single GameObject, a shared source for fire-and-forget clips, and one SoundGroupInfo per
 * SoundGroup to cap overlapping plays. Every static Play entry point funnels into InternalPlay,
 * which rejects a null clip, disabled sound or a full group before it picks a player. Pooled plays
 * return an id that StopById and ReplaceAudioSource later use to find the player. The static
 * methods rely on Awake having set the instance, and music is handed to MusicPlayer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public enum UISound
{
   None,
   MajorClick,
   MinorClick,
   Purchase,
   Unlock,
   Upgrade,
   PowerNotReady
}

/// <summary>
/// Tracks the end times of sounds in one group, with one array slot per allowed concurrent sound; a
/// slot whose end time has passed counts as free.
/// </summary>
public class SoundGroupInfo
{
   private float[] soundEnds;
   public SoundGroupInfo(int maxSounds)
   {
      soundEnds = new float[maxSounds];
   }

   /// <summary>
   /// Claims the first expired slot and stamps it with now plus duration. With 3 slots that all end
   /// later than Time.time, it returns false and the caller skips the sound.
   /// </summary>
   public bool Play(float duration)
   {
      for (int index = 0; index < soundEnds.Length; index++)
      {
         if (soundEnds[index] < Time.time)
         {
            soundEnds[index] = Time.time + duration;
            return true;
         }
      }
      return false;
   }

   /// <summary>
   /// Counts the slots whose sound is still due to be playing at this moment.
   /// </summary>
   public int Count
   {
      get
      {
         int count = 0;
         for (int index = 0; index < soundEnds.Length; index++)
         {
            if (soundEnds[index] > Time.time)
            {
               count++;
            }
         }
         return count;
      }
   }

   /// <summary>
   /// Zeroing every end time frees all slots at once.
   /// </summary>
   public void Clear()
   {
      for (int index = 0; index < soundEnds.Length; index++)
      {
         soundEnds[index] = 0;
      }
   }
}

public class AudioManager : MonoBehaviour
{
   /// <summary>
   /// Set by the first Awake; the static methods and the PlayerInfo constructor read it.
   /// </summary>
   private static AudioManager instance = null;
   public AudioClip buttonClickMajor;
   public AudioClip buttonClickMinor;
   public AudioClip purchaseSound;
   public AudioClip unlockSound;
   public AudioClip upgradeSound;
   public AudioClip notReady;

   public MusicPlayer musicPlayer;
   public AudioSource oneShotPlayer;
   public GameObject playerPool;
   
   public bool logging;
   private string previousLevel;

   /// <summary>
   /// Wraps one pooled AudioSource with its id and the times needed to tell whether it is busy or
   /// paused.
   /// </summary>
   private class PlayerInfo
   {
      public int id;
      public AudioSource player;
      private float pauseTime = -1;
      private float soundEndTime = -1;

      public PlayerInfo()
      {
         // Ids come from the shared static counter, so every created or reused player gets a
         // number not handed out before.
         id = lastId++;
         // Needs instance and its playerPool to be set, so players can only be created once Awake
         // has assigned instance.
         player = instance.playerPool.AddComponent<AudioSource>();
         player.playOnAwake = false;
         player.loop = false;
      }

      public void Pause()
      {
         // Remembers the playback position only if the clip was still due to be playing; otherwise
         // -1 marks that there is nothing to resume.
         pauseTime = Time.time < soundEndTime ? player.time : -1;
         player.Pause();
      }

      public void Resume()
      {
         if (pauseTime > 0)
         {
            player.time = pauseTime;
            player.Play();
            pauseTime = -1;
            // Recomputes the end time from the remaining clip length, so isFree stays accurate
            // after the pause.
            soundEndTime = Time.time + player.clip.length - player.time;
         }
      } 

      public void Stop()
      {
         player.Stop();
         soundEndTime = -1;
         pauseTime = -1;
      }

      /// <summary>
      /// Hands the current clip and volume to an outside AudioSource, destroys the pooled component
      /// and starts playback on the new source.
      /// </summary>
      public void ReplaceSource(AudioSource source)
      {
         source.clip = player.clip;
         source.volume = player.volume;
         Destroy(player);
         player = source;
         source.Play();
      }

      public void Play(AudioClip clip, float volume)
      {
         player.Stop();
         // Two extra frame durations are added, so the player stays busy slightly past the clip
         // length.
         soundEndTime = Time.time + clip.length + Time.deltaTime*2;
         player.volume = volume;
         player.clip = clip;
         player.time = 0;
         player.Play();
      }

      /// <summary>
      /// The player is free only when its expected end has passed and no paused position is waiting
      /// to resume.
      /// </summary>
      public bool isFree
      {
         get{return Time.time > soundEndTime && pauseTime < 0;}
      }
   }

   const int poolSize = 5;
   private static int lastId = 0;
   private Dictionary<int, PlayerInfo> soundPlayers = new Dictionary<int, PlayerInfo>();
   private Dictionary<SoundGroup, SoundGroupInfo> soundGroups = new Dictionary<SoundGroup, SoundGroupInfo>();

   private void Awake()
   {
      //Check if instance already exists
      if (instance != null && instance != this)
      {
         // A second AudioManager destroys its own GameObject, so only the first instance survives.
         Destroy(gameObject);
         return;
      }
      instance = this;

	  for (int index = 0; index < poolSize; index++)
      {
         CreatePlayer();
      }

      // Adds one SoundGroupInfo per enum value, including None, so the soundGroups[groupId] lookup
      // always finds its key.
      foreach (SoundGroup group in Enum.GetValues(typeof (SoundGroup)))
      {
         soundGroups.Add(group, new SoundGroupInfo(group.MaxCounts()));
      }

      // Keeps the manager, its pool and its groups alive across scene loads.
      DontDestroyOnLoad(gameObject);
   }

   private void Start()
   {
      musicPlayer.Play();
   }

   private void OnLevelWasLoaded()
   {
      if (musicPlayer != null && instance == this)
      {
         // Passes the name of the level that was loaded before this one, then records the current
         // level for the next load.
         musicPlayer.Play(previousLevel);
         previousLevel = Application.loadedLevelName;
      }
   }

   private PlayerInfo CreatePlayer()
   {
      PlayerInfo player = new PlayerInfo();
      soundPlayers.Add(player.id, player);
      return player;
   }

   /// <summary>
   /// Returns -1 when nothing plays, 0 for a one-shot and the player id for a pooled play. The
   /// group slot is claimed before the one-shot or pooled split, so both kinds count toward the
   /// group limit.
   /// </summary>
   private int InternalPlay(AudioClip clip, SoundGroup groupId, float volume, bool oneShot)
   {
      if (clip == null)
      {
         Debug.LogError("Missing audio clip, group " + groupId);
         return -1;
      }
      if (!AccountState.IsSoundEnabled)
      {
         return -1;
      }
      if (groupId != SoundGroup.None && !soundGroups[groupId].Play(clip.length))
      {
         if (logging)
         {
            Debug.Log("Skipped shot: " + clip.name + " for " + groupId);
         }
         return -1;
      }
      if (oneShot)
      {
         if (logging)
         {
            Debug.Log("Play shot: " + clip.name);
         }
         oneShotPlayer.PlayOneShot(clip, volume);
         return 0;
      }
      PlayerInfo playerToPlay = null;
      foreach (PlayerInfo playerInfo in soundPlayers.Values)
      {
         if (playerInfo.isFree)
         {
            // A reused player gets a fresh id and is re-keyed under it. An old id held by an
            // earlier caller then no longer finds this player and cannot stop the new sound.
            soundPlayers.Remove(playerInfo.id);
            playerInfo.id = lastId++;
            soundPlayers.Add(playerInfo.id, playerInfo);
            playerToPlay = playerInfo;
            break;
         }
      }
      if (playerToPlay == null)
      {
         // When all players are busy, the pool grows by one. Players leave the pool only through
         // ReplaceAudioSource.
         playerToPlay = CreatePlayer();
      }
      if (logging)
      {
         Debug.Log("Play: " + clip.name);
      }
      playerToPlay.Play(clip, volume);
      return playerToPlay.id;
   }

   /// <summary>
   /// Stops every pooled player and frees all group slots; clips already sent to oneShotPlayer are
   /// not stopped here.
   /// </summary>
   private void StopSounds()
   {
      foreach (PlayerInfo player in soundPlayers.Values)
      {
         player.Stop();
      }
      foreach (SoundGroupInfo group in soundGroups.Values)
      {
         group.Clear();
      }
   }
   
   public static void PlayButtonClickMajor()
   {
      PlayShot(instance.buttonClickMajor);
   }

   public static void PlayButtonClickMinor()
   {
      PlayShot(instance.buttonClickMinor);
   }

   public static void PlayPurchaseSound()
   {
      PlayShot(instance.purchaseSound);
   }

   public static void PlayUnlockSound()
   {
      PlayShot(instance.unlockSound);
   }

   public static void PlayUpgradeSound()
   {
      PlayShot(instance.upgradeSound);
   }

   public static void PlayNotReadySound()
   {
      PlayShot(instance.notReady);
   }

   public static int Play(AudioClip clip, SoundGroup groupId = SoundGroup.None, float volume = 1)
   {
      return Play(clip, groupId, volume, false);
   }

   /// <summary>
   /// A null or empty collection returns -1 without claiming a group slot.
   /// </summary>
   public static int PlayRandom(ICollection<AudioClip> sounds, SoundGroup groupId = SoundGroup.None, float volume = 1)
   {
      if(sounds==null||sounds.Count==0)
      {
         return -1;
      }
      return Play(ListExtension.GetRandom(sounds), groupId, volume, false);
   }

   public static void PlayShot(AudioClip clip, SoundGroup groupId = SoundGroup.None, float volume = 1)
   {
      Play(clip, groupId, volume, true);
   }

    public static void PlayRandomShot(ICollection<AudioClip> sounds, SoundGroup groupId = SoundGroup.None, float volume = 1)
   {
      if(sounds == null||sounds.Count == 0)
      {
         return;
      }
      Play(ListExtension.GetRandom(sounds), groupId, volume, true);
   }

   private static int Play(AudioClip clip, SoundGroup groupId, float volume, bool oneShot)
   {
      return instance.InternalPlay(clip, groupId, volume, oneShot);
   }

   /// <summary>
   /// Returns null for negative ids and for ids no longer in the pool, such as those retired by
   /// reuse or by ReplaceAudioSource.
   /// </summary>
   private static PlayerInfo GetPlayer(int id)
   {
      if (id < 0 || !instance.soundPlayers.ContainsKey(id))
      {
         return null;
      }
      return instance.soundPlayers[id];
   }

   /// <summary>
   /// After the handoff the player leaves the pool, so this manager no longer pauses, stops or
   /// reuses that sound.
   /// </summary>
   public static void ReplaceAudioSource(int id, AudioSource source)
   {
      PlayerInfo player = GetPlayer(id);
      if (player == null)
      {
         return;
      }
      player.ReplaceSource(source);
      instance.soundPlayers.Remove(id);
   }

   /// <summary>
   /// Stops the player only while it is still busy.
   /// </summary>
   public static void StopById(int id)
   {
      PlayerInfo player = GetPlayer(id);
      if (player != null && !player.isFree)
      {
         player.Stop();
      }
   }

   public static void SoundOn()
   {
      AccountState.IsSoundEnabled = true;
   }

   /// <summary>
   /// Turning sound off also cuts the pooled sounds already playing; SoundOn restarts nothing.
   /// </summary>
   public static void SoundOff()
   {
      AccountState.IsSoundEnabled = false;
      instance.StopSounds();
   }

   public static void MusicOn()
   {
      instance.musicPlayer.MusicOn();
   }

   public static void MusicOff()
   {
      instance.musicPlayer.MusicOff();
   }

   /// <summary>
   /// Pause and resume affect only pooled players, not the one-shot source or the music.
   /// </summary>
   public static void PauseSounds()
   {
      foreach (PlayerInfo player in instance.soundPlayers.Values)
      {
         player.Pause();
      }
   }

   public static void ResumeSounds()
   {
      foreach (PlayerInfo player in instance.soundPlayers.Values)
      {
         player.Resume();
      }
   }

   public static void SetMusicVolume(float volume)
   {
      instance.musicPlayer.SetVolume(volume);
   }

   public static void OnSceneChange()
   {
      instance.StopSounds();
   }
}
