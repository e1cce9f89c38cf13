/*
 * Stress-tests the Test sound group. Two seconds after start, it plays a random clip
 * countPerSecond times per second, each play limited by the group's 100-slot cap.
 */
using UnityEngine;

public class AudioTest : MonoBehaviour
{
    public AudioClip[] clips;
    public float countPerSecond = 5;
    private float nextTime;

	private void Start ()
    {
       nextTime = Time.time + 2;
       Time.timeScale = 1;
    }

	private void Update ()
    {
       if (nextTime < Time.time)
       {
          Play();
          nextTime = Time.time + 1/countPerSecond;
       }
	}

   public void Play()
   {
      AudioManager.PlayRandom(clips,SoundGroup.Test);
   }
}
