using UnityEngine;

//This class rotates the gameObject
public class CFX_AutoRotate : MonoBehaviour
{
   public Vector3 rotation;//Euler angles
   public Space space = Space.Self;//World or self space
   void Update ()
   {
      // rotation is in degrees per second; scaling by deltaTime keeps the speed frame-rate
      // independent.
      transform.Rotate(rotation * Time.deltaTime, space);
   }
}
