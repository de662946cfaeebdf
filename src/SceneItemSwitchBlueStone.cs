/*
 * Twin stone that kills the player on contact while switched on. When switched off, it hides its
 * content and disables its collider. HoldOn switches it on and HoldOff switches it off.
 */
using UnityEngine;

public class SceneItemSwitchBlueStone : TwinItem
{

    public GameObject content;
    public SceneItemCollider itemCollider;
    // Start is called before the first frame update
    void Start()
    {
        // Because isTrigger starts true, a first Switch(true) from HoldOn does nothing, while a
        // Switch(false) takes effect.
        isTrigger = true;
        itemCollider.SetTriggerEnterEvent(
            (g) => { 
            if (g.CompareTag("Player"))
            {
                g.GetComponent<CharacterBase>().PlayerDead();
            }
        });
    }
    public override void HoldOff()
    {
        base.HoldOff();
        Switch(false);
    }

    public override void HoldOn()
    {
        base.HoldOn();
        Switch(true);
    }

    protected override void SwitchOFF()
    {
        base.SwitchOFF();
        itemCollider.GetComponent<Collider2D>().enabled = false;
        content.SetActive(false);
    }

    protected override void SwitchON()
    {
        base.SwitchON();
        itemCollider.GetComponent<Collider2D>().enabled = true;
        content.SetActive(true);
    }
    /// <summary>
    /// Removing the stone also removes its twin.
    /// </summary>
    public override void DestroyItem()
    {
        OnReset();
        EditMesh.Instance.RemoveSceneItem(this);
        if (otherTwinItem != null)
        {
            otherTwinItem.DestroyItem();
        }
    }
}
