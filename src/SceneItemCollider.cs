/*
 * Forwards this object's 2D trigger and collision callbacks to one settable handler per event,
 * passing the other object's GameObject. Each setter replaces the earlier handler, and a null
 * handler silences that event. isCast mutes all six at once, and the collider helpers switch or
 * convert every Collider2D on the object together.
 */
using System;
using UnityEngine;

/// <summary>
/// 物件碰撞器：把物体上的触发和碰撞消息转给设置的事件，isCast为false时不转发
/// </summary>
public class SceneItemCollider : MonoBehaviour
{
    public bool isCast = true;

    private Action<GameObject> onTriggerEnter;
    private Action<GameObject> onTriggerStay;
    private Action<GameObject> onTriggerExit;
    private Action<GameObject> onCollisonEnter;
    private Action<GameObject> onCollisonStay;
    private Action<GameObject> onCollisonExit;

    /// <summary>
    /// 物体上所有碰撞器是否为触发器
    /// </summary>
    public bool IsTigger
    {
        // The getter reads only the first Collider2D and throws if there is none, while the setter
        // changes every one, so the two can disagree if colliders are changed elsewhere.
        get { return GetComponent<Collider2D>().isTrigger; }
        set
        {
            foreach (Collider2D col in GetComponents<Collider2D>())
            {
                col.isTrigger = value;
            }
        }
    }

    public void SetTriggerEnterEvent(Action<GameObject> action)
    {
        onTriggerEnter = action;
    }

    public void SetTriggerStayEvent(Action<GameObject> action)
    {
        onTriggerStay = action;
    }

    public void SetTriggerExitEvent(Action<GameObject> action)
    {
        onTriggerExit = action;
    }

    public void SetCollisonEnterEvent(Action<GameObject> action)
    {
        onCollisonEnter = action;
    }

    public void SetCollisonStayEvent(Action<GameObject> action)
    {
        onCollisonStay = action;
    }

    public void SetCollisonExitEvent(Action<GameObject> action)
    {
        onCollisonExit = action;
    }

    /// <summary>
    /// 打开碰撞器
    /// </summary>
    public void ActiveCollider()
    {
        SetCollidersEnabled(true);
    }

    /// <summary>
    /// 关闭碰撞器
    /// </summary>
    public void HideCollider()
    {
        SetCollidersEnabled(false);
    }

    /// <summary>
    /// Disabling colliders stops trigger and collision callbacks altogether, whereas isCast leaves
    /// physics running and only mutes forwarding.
    /// </summary>
    private void SetCollidersEnabled(bool enabled)
    {
        foreach (Collider2D col in GetComponents<Collider2D>())
        {
            col.enabled = enabled;
        }
    }

    private void Cast(Action<GameObject> action, GameObject other)
    {
        // The other object is checked along with the handler, so a destroyed object is not passed
        // on.
        if (isCast && action != null && other != null)
        {
            action(other);
        }
    }

    private void OnTriggerEnter2D(Collider2D col)
    {
        Cast(onTriggerEnter, col.gameObject);
    }

    private void OnTriggerStay2D(Collider2D col)
    {
        Cast(onTriggerStay, col.gameObject);
    }

    private void OnTriggerExit2D(Collider2D col)
    {
        Cast(onTriggerExit, col.gameObject);
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        // collision.gameObject is the other object in the contact.
        Cast(onCollisonEnter, collision.gameObject);
    }

    private void OnCollisionStay2D(Collision2D collision)
    {
        Cast(onCollisonStay, collision.gameObject);
    }

    private void OnCollisionExit2D(Collision2D collision)
    {
        Cast(onCollisonExit, collision.gameObject);
    }
}
