/*
 * Relays this object's 2D trigger enter and exit events to subscribers. It passes only colliders
 * tagged Player and sends that collider's GameObject instead of the collider itself.
 */
using UnityEngine;

/// <summary>
/// 物件触发器：角色（Player）进入或离开物体上的触发器时发出事件
/// </summary>
public class ItemCollider : MonoBehaviour
{
    public delegate void OnItemTrigger(GameObject obj);
    public event OnItemTrigger onItemTriggerEnter;
    public event OnItemTrigger onItemTriggerExit;

    private void OnTriggerEnter2D(Collider2D col)
    {
        if (onItemTriggerEnter != null && col.CompareTag("Player"))
        {
            onItemTriggerEnter(col.gameObject);
        }
    }

    private void OnTriggerExit2D(Collider2D col)
    {
        if (onItemTriggerExit != null && col.CompareTag("Player"))
        {
            onItemTriggerExit(col.gameObject);
        }
    }
}
