using UnityEngine;

//This class destroys the GameObject when it has no children left
public class CFX_AutodestructWhenNoChildren : MonoBehaviour
{
   void Update()
   {
      // Checked every frame, so an object that never had children is destroyed on its first
      // Update.
      if(transform.childCount == 0)
      {
          Destroy(gameObject);
      }
   }
}
