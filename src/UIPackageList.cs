/*
 * Shop popup that builds one UIPackage per BuyPackage value on Awake and lays them out in a
 * centred grid. Show opens it with a slide tween and stores an optional callback. Finish passes
 * the purchase result to that callback once, then slides the popup out and deactivates it.
 */
using UnityEngine;

public class UIPackageList : MonoBehaviour
{
    public GameObject resourceObject;
    public UICenteredGrid grid;
    public GameObject packagePrefab;
    public TweenPosition appearTween; 
    ResourceCallback callback = null;

    void Awake()
    {
        int i = 0;
        // Clears existing children first, so only the generated entries fill the grid.
        grid.transform.ClearChildren();

        foreach (var package in System.Enum.GetValues(typeof(BuyPackage)))
        {
            UIPackage uiPackage = NGUITools.AddChild(grid.gameObject, packagePrefab).GetComponent<UIPackage>();
            // Names run Package #01, #02, … in enum order.
            uiPackage.name = "Package #" + (++i).ToString("00");
            uiPackage.Set((BuyPackage)package);
            // Content of the 2nd, 5th, 6th and 7th entries is moved 10 units down.
            if (i == 2 || i == 5 || i == 6 || i == 7)
            {
                foreach (Transform child in uiPackage.transform)
                    child.localPosition += new Vector3(0, -10, 0);
            }
        }

        grid.Reposition();
    }

    public void Show(ResourceCallback callback = null)
    {
        this.callback = callback;
        this.resourceObject.SetActive(true);
        appearTween.PlayForward();
        Analytics.StartPopUp();
    }

    public void Finish(bool purchased)
    {
        // The callback is cleared after its call, so a second Finish cannot report twice.
        if (callback != null)
        {
            callback(purchased);
            callback = null;
        }

        Analytics.FinishPopUp("Purchase:Resources");
        appearTween.PlayReverse();
        // Deactivation waits for the reverse tween so the slide-out is visible.
        Exec.Do(appearTween.duration, delegate {
            resourceObject.SetActive(false);
        });
    }
    public void OnCloseClick()
    {
        Finish(false);
    }
}
