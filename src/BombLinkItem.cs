/*
 * Runs a chain-reacting bomb tile. A collision calls Switch(true), and the ON handler plays the
 * explosion, turns the collider into a trigger, and sets off same-ID neighbours one cell away in
 * four directions. It later switches itself back off. isObjecyStay is set by trigger-stay and
 * cleared elsewhere; it blocks switching on while something overlaps and decides whether the solid
 * collider is restored. isRecover lets a trigger exit rerun SwitchOFF once the retrieve timer has
 * fired.
 */
using UnityEngine;
using System.Collections.Generic;

public class BombLinkItem : SceneItemBase
{
    public SceneItemCollider itemCollider;
    public HSkeletonAnimation skeletonAnimation;
    /// <summary>
    /// Seconds handed to HTimer.Timing before the explosion step; the slider_timedisappear
    /// parameter replaces it.
    /// </summary>
    private float disappearTime = 0.5f;
    /// <summary>
    /// Seconds handed to HTimer.Timing before recovery; the slider_timeretrieve parameter replaces
    /// it.
    /// </summary>
    private float retrieveTime = 3;
    public bool isObjecyStay= true;
    public bool isRecover = false;

    protected override void Init()
    {
        base.Init();
        itemCollider.SetCollisonEnterEvent((g) =>
        {
            isObjecyStay = false;
            StartCoroutine(HTimer.Timing(disappearTime, () => {
                Switch(true);
            }));
        });
        itemCollider.SetTriggerStayEvent((g) =>
        {
            isObjecyStay = true;
        });


        itemCollider.SetTriggerExitEvent((g) =>
        {
            isObjecyStay = false;
            Debug.Log("恢复"+ isRecover);
            if (isRecover)
            {
                StartCoroutine(HTimer.Timing(0.5f, () => {
                    SwitchOFF();
                }));
            }
        });
    }

    protected override void UpdateParameter(List<MetaValue> values)
    {
        base.UpdateParameter(values);

        MetaValue value = values.Find(v => v.tag == "slider_timedisappear");
        if (value != null)
        {
            // A non-numeric value makes float.Parse throw.
            disappearTime = float.Parse(value.value);
        }

        MetaValue value_1 = values.Find(v => v.tag == "slider_timeretrieve");
        if (value_1 != null)
        {
            retrieveTime = float.Parse(value_1.value);
        }
    }
    public override void HoldOn()
    {
        base.HoldOn();
        // Cancels any pending explosion, trigger or recovery callbacks, so none of them fire after
        // the reset.
        StopAllCoroutines();
        isObjecyStay = false;
        GetComponent<Collider2D>().isTrigger = false;
        skeletonAnimation.GotoAndPlayByFrame("idle",1,0);



    }

    public override void HoldOff()
    {
        base.HoldOff();
        StopAllCoroutines();
        isObjecyStay = false;
        Switch(false);
    }
    
    protected override void SwitchOFF()
    {
        base.SwitchOFF();
        // The solid collider, idle frame and layer are restored only when nothing is flagged as
        // overlapping; otherwise the collider stays a trigger.
        if (!isObjecyStay)
        {
            GetComponent<Collider2D>().isTrigger = false;
            skeletonAnimation.GotoAndPlayByFrame("idle", 1, 0);
            gameObject.layer = 8;

        }
    }
    protected override void SwitchON()
    {
        base.SwitchON();
            // While something is overlapping, the whole explosion sequence is skipped.
            if (isObjecyStay)
            {
                return;
            }
            StartCoroutine(HTimer.Timing(0.5f, () =>
            {
                GetComponent<Collider2D>().isTrigger = true;
            }));

            skeletonAnimation.GotoAndPlayByFrame("explode",1,0);
            StartCoroutine(HTimer.Timing(disappearTime, () =>
            {
                AudioManager.Instance.PlayAudioClip("Audio-Broken");
                FindAndTriggerNearlyItem();
                gameObject.layer = 0;
            }));
            // Cleared here so a trigger exit before the retrieve timer fires does not switch off
            // early; that timer sets it back to true.
            isRecover = false;

            StartCoroutine(HTimer.Timing(retrieveTime, () => {
                isRecover = true;
                Switch(false);
            }));
    }

    private void FindAndTriggerNearlyItem()
    {
        Vector2[] directions = { Vector2.left, Vector2.right, Vector2.up, Vector2.down };
        for (int i = 0; i < directions.Length; i++)
        {
            SceneItemBase sceneItem = EditMesh.Instance.GetSceneItemOne(directions[i] + mScenePos);
            // Only neighbours with the same ID whose isTrigger is false are switched on, so the
            // chain spreads through adjacent bombs of this kind.
            if (sceneItem != null && sceneItem.ID == ID && !sceneItem.isTrigger)
            {
                sceneItem.Switch(true);
            }
        }
    }
}
