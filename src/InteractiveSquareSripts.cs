/*
 * A hazard square that can be switched. While off, its child trigger calls PlayerDead on any
 * object tagged Player that enters it, and the sprite is opaque white on layer 8. While on, the
 * colliders are disabled, the sprite fades to the alpha from the toggle_transparency parameter,
 * and both objects move to the Default layer. transparencyNumber starts at 0, so switching on
 * before that parameter arrives makes the sprite fully transparent.
 */
using System.Collections.Generic;
using UnityEngine;

public class InteractiveSquareSripts : ReceiverItemBase
{
    SceneItemCollider sceneItemCollider;
    Collider2D selfcollider;
    float transparencyNumber;
    Collider2D collider;
    private void Awake()
    {
        // A SceneItemCollider must exist on this object or a child. Without one, the next line
        // throws a NullReferenceException.
        sceneItemCollider = transform.GetComponentInChildren<SceneItemCollider>();
        selfcollider = sceneItemCollider.GetComponent<Collider2D>();
        collider = GetComponent<Collider2D>();
    }
    protected override void Init()
    {
        base.Init();

        sceneItemCollider.SetTriggerEnterEvent(a =>
        {
            if (a.CompareTag("Player"))
            {
                a.GetComponent<CharacterBase>().PlayerDead();
            }
        });
    }
    protected override void UpdateParameter(List<MetaValue> values)
    {
        base.UpdateParameter(values);
        MetaValue transparency = values.Find(v => v.tag == "toggle_transparency");
        if (transparency != null)
        {
            // float.Parse uses the current culture and throws FormatException on text that is not
            // a number. For example, "0.5" makes the square half transparent once SwitchON runs.
            transparencyNumber = float.Parse(transparency.value);
            Debug.Log("透明度为：" + transparencyNumber);
        }
    }
    protected override void SwitchOFF()
    {
        base.SwitchOFF();
        selfcollider.enabled = true;
        // GetComponentInChildren checks this GameObject before its children. So this toggles the
        // root's Collider2D if it has one, and otherwise the first one found below.
        transform.GetComponentInChildren<Collider2D>().enabled = true;
        transform.GetComponentInChildren<SpriteRenderer>().color = Color.white;
        selfcollider.gameObject.layer = 8;
        transform.GetChild(0).gameObject.layer = 8;
    }
    protected override void SwitchON()
    {
        base.SwitchON();
        selfcollider.enabled = false;
        transform.GetComponentInChildren<Collider2D>().enabled = false;
        transform.GetComponentInChildren<SpriteRenderer>().color = new Color(1, 1, 1, transparencyNumber);
        selfcollider.gameObject.layer = LayerMask.NameToLayer("Default");
        transform.GetChild(0).gameObject.layer = LayerMask.NameToLayer("Default");
    }
}
