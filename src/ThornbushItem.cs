/*
 * Implements a hazard that calls CharacterBase.PlayerDead on any Player-tagged object that
 * collides with it, using the collision event hooked up in Start.
 */
using UnityEngine;

public class ThornbushItem : SceneItemBase
{
    public SceneItemCollider Collider;
    void Start()
    {
        Collider.SetCollisonEnterEvent(OnCollisonItem);
    }

    void Update()
    {

    }
    void OnCollisonItem(GameObject palyer)
    {
        if (palyer.CompareTag("Player"))
        {
            palyer.GetComponent<CharacterBase>().PlayerDead();
        }
    }
}
