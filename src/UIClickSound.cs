/*
 * Plays the UI sound chosen by soundType when the object receives an OnClick message, mapping each
 * UISound value to the matching AudioManager call.
 */
using UnityEngine;

public class UIClickSound : MonoBehaviour
{
   public UISound soundType;

   private void OnClick()
   {
      switch (soundType)
      {
         case UISound.MinorClick:
            AudioManager.PlayButtonClickMinor();
            break;
         case UISound.MajorClick:
            AudioManager.PlayButtonClickMajor();
            break;
         case UISound.Unlock:
            AudioManager.PlayUnlockSound();
            break;
         case UISound.Purchase:
            AudioManager.PlayPurchaseSound();
            break;
         case UISound.Upgrade:
            AudioManager.PlayUpgradeSound();
            break;
         case UISound.PowerNotReady:
            AudioManager.PlayNotReadySound();
            break;
         // None and any unlisted value fall back to the minor click.
         default:
            AudioManager.PlayButtonClickMinor();
            break;
      }
   }
}
