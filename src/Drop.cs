/*
 * A collectible that takes itself when its lifetime runs out or when a touch lands within 55 world
 * units. Take runs once: it fires onTake, disables further updates and plays the pickup sound.
 * Subclasses can override Update.
 */
using UnityEngine;

public delegate void OnTake(Drop drop);

public class Drop : MonoBehaviour
{
    const float distance = 55;

    public AudioClip pickUpSound;
    public SoundGroup pickUpSoundGroup;

    /// <summary>
    /// Take calls this without a null check, so a handler must be attached before the drop can be
    /// taken.
    /// </summary>
    public OnTake onTake;

    [HideInInspector]
    public exSprite sprite;
    [HideInInspector]
    public Transform cachedTransform;

    public float lifetime = 30f;

    /// <summary>
    /// Guards Take, so expiry, a touch and CollectAll together grant the reward only once.
    /// </summary>
    protected bool isTaken;

    void Awake()
    {
        cachedTransform = transform;
    }
    
    // Use this for initialization
    void Start()
    {
        sprite = GetComponent<exSprite>();
    }

    // Update is called once per frame
    protected virtual void Update()
    {
        lifetime -= Time.deltaTime;

        if (lifetime < 0.0f || IsTouched(cachedTransform))
            Take();
    }

    public void Take()
    {
        if (isTaken)
            return;

        onTake(this);
        enabled = false;
        isTaken = true;

        if (pickUpSound != null)
            AudioManager.PlayShot(pickUpSound, pickUpSoundGroup);
    }

    /// <summary>
    /// True when any current touch is within distance of the object in 2D world space.
    /// </summary>
    public static bool IsTouched(Transform obj)
    {
        bool isTouched = false;
        for (int i = 0 ; i < Input.touchCount; i++)
        {
            if (Util.Distance2D(Util.GetWorldTouchPosition(i), obj.position) < distance)
            {
                isTouched = true;
                break;
            }
        }
        return isTouched;
    }
}
