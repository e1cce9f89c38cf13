/*
 * Holds the fire hit effect; Awake stores the latest instance in a static field.
 */
using UnityEngine;

public class PowerUpEffects : MonoBehaviour
{
    public static PowerUpEffects instance = null;
    
    public GameObject fireGotHit;

    void Awake()
    {
        instance = this;
    }
}
