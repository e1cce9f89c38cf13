/*
 * Fades the attached tweens forward while anything is inside this 2D trigger, and back once
 * nothing is. The list keeps one entry per enter, and an exit removes one matching entry.
 * FixedUpdate drops objects that were destroyed while inside and therefore never sent an exit.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIFade : MonoBehaviour
{
    private List<GameObject> set = new List<GameObject>();
    public TweenAlpha[] tweens;

    void OnTriggerEnter2D(Collider2D c)
    {
        foreach (TweenAlpha ta in tweens)
            ta.PlayForward();
        set.Add(c.gameObject);
    }

    void OnTriggerExit2D(Collider2D c)
    {
        set.Remove(c.gameObject);
        if (set.Count == 0)
            foreach (TweenAlpha ta in tweens)
                ta.PlayReverse();
    }

    void FixedUpdate()
    {
        bool prevSetIsEmpty = set.Count == 0;

        for (int i = 0; i < set.Count; )
        {
            // Unity's null comparison is true for destroyed objects, so this catches them. The
            // index advances only when nothing is removed.
            if (set[i] == null)
                set.RemoveAt(i);
            else
                i++;
        }

        // Reverses only when this pass emptied a list that was not already empty, so an idle
        // trigger does not replay the reverse each step.
        if (prevSetIsEmpty == false && set.Count == 0)
            foreach (TweenAlpha ta in tweens)
                ta.PlayReverse();
    }
}
