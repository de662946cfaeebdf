/*
 * Twin stone that kills the player on contact while switched on; when switched off, it hides its
 * content and disables its collider. HoldOn and HoldOff both switch it on, so only other callers
 * of Switch turn it off.
 */
using UnityEngine;

public class SceneItemSwitchRedStone : TwinItem
{

    public GameObject content;
    public SceneItemCollider itemCollider;
    // Start is called before the first frame update
    void Start()
    {
        // With isTrigger already true, the Switch(true) calls in HoldOn and HoldOff have no effect
        // unless the stone was switched off first.
        isTrigger = true;
        itemCollider.SetTriggerEnterEvent(
            (g) =>
            {
                if (g.CompareTag("Player"))
                {
                    g.GetComponent<CharacterBase>().PlayerDead();
                }
            });
    }
    public override void HoldOff()
    {
        base.HoldOff();
        Switch(true);
    }

    public override void HoldOn()
    {
        base.HoldOn();
        Switch(true);
    }
    public override void OnCreateEndAll()
    {
        base.OnCreateEndAll();
      
    }
    protected override void SwitchOFF()
    {
        base.SwitchOFF();
        content.SetActive(false);
        itemCollider.GetComponent<Collider2D>().enabled = false;
        Debug.Log("++++++");
    }

    protected override void SwitchON()
    {
        base.SwitchON();
        content.SetActive(true);
        itemCollider.GetComponent<Collider2D>().enabled = true;
        Debug.Log("-----");
    }

    /// <summary>
    /// Removing the stone also removes its twin.
    /// </summary>
    public override void DestroyItem()
    {
        OnReset();
        EditMesh.Instance.RemoveSceneItem(this);
        if(otherTwinItem != null)
        {
            otherTwinItem.DestroyItem();
        }
    }
}
