/*
 * Passes this object's 2D trigger callbacks on to public delegate fields, handing over the other
 * collider's GameObject, so other scripts can react without a MonoBehaviour of their own. Each
 * callback fires only when its delegate is set.
 */
using System;
using UnityEngine;

public class ColliderEvent : MonoBehaviour
{
    public Action<GameObject> onTriggerEnterEvent;
    public Action<GameObject> onTriggerStayEvent;
    public Action<GameObject> onTriggerExitEvent;

    private void OnTriggerEnter2D(Collider2D col)
    {
        if (onTriggerEnterEvent != null)
        {
            onTriggerEnterEvent(col.gameObject);
        }
    }

    private void OnTriggerStay2D(Collider2D col)
    {
        // The stay and exit callbacks also skip a null collider.
        if (onTriggerStayEvent != null&&col!=null)
        {
            onTriggerStayEvent(col.gameObject);
        }
    }

    private void OnTriggerExit2D(Collider2D col)
    {
        if (onTriggerExitEvent != null&&col!=null)
        {
            onTriggerExitEvent(col.gameObject);
        }
    }
}
