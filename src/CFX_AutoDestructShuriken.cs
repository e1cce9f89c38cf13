using UnityEngine;
using System.Collections;

//This class destroys the particle system GameObject when none of the particles are alive
//Useful for one shot effects where you don't want to guess when it's done
[RequireComponent (typeof (ParticleSystem))]
public class CFX_AutoDestructShuriken : MonoBehaviour
{
   public bool OnlyDeactivate;

   protected void OnEnable()
   {
      // Restarted on every enable, so an object that was only deactivated is watched again when
      // reused.
      StartCoroutine("CheckIfAlive");
   }
	
   IEnumerator CheckIfAlive ()
   {
      while(true) {
         // Checked every 0.5 s, so the object can outlive its last particle by up to half a
         // second.
         yield return new WaitForSeconds(0.5f);
         // True includes child particle systems.
         if(!GetComponent<ParticleSystem>().IsAlive(true))
         {
            if(OnlyDeactivate)
            {
               gameObject.SetActive(false);
            }
            else
            {
               Destroy(gameObject);
            }
            break;
         }
      }
   }

	
	
}
