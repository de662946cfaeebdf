/*
 * Launches whatever touches the spring along the item's up axis. On contact it plays the jump
 * animation, waits sprintT seconds and sets the body's velocity, then returns to idle after 0.5
 * seconds. isCast is cleared when a launch starts and set again when it ends, and also by HoldOn
 * or HoldOff.
 */
using System.Collections.Generic;
using UnityEngine;

public class NewSpringItem : SceneItemBase
{
    public SceneItemCollider itemCollider;
    private float speed = 4;
    private float sprintT = 0.25f;
    private float offsetScale = 0.3f;
    public HSkeletonAnimation skeletonAnimation;

    private bool isPressJump;

    protected override void Init()
    {
        base.Init();
        skeletonAnimation.GotoAndPlayByFrame("idle", 0);
        itemCollider.SetTriggerStayEvent(onTriggerItem);
    }

    protected override void UpdateParameter(List<MetaValue> values)
    {
        base.UpdateParameter(values);
        Debug.Log("你好");
        MetaValue metaValue = values.Find(v1 => v1.tag == "slider_height");
        if (metaValue != null)
        {
            // Stored raw; the launch speed later grows with its square root.
            speed = float.Parse(metaValue.value);
            Debug.Log(speed);
        }
    }

    public override void HoldOn()
    {
        base.HoldOn();
        itemCollider.isCast = true;
    }


    public override void HoldOff()
    {
        base.HoldOff();
        itemCollider.isCast = true;
    }

    private void onTriggerItem(GameObject obj)
    {
        Rigidbody2D player = obj.GetComponent<Rigidbody2D>();
        if (obj.CompareTag("Player"))
        {
            isPressJump = false;
            // A player whose controller reports isCrtl false gets no launch and no animation, and
            // the spring stays ready.
            if (!obj.GetComponent<HCharacterController>().isCrtl)
            {
                return;
            }

            // The jump count is reset and control is taken away until the delayed callback hands
            // it back.
            obj.GetComponent<HCharacterController>().jumpCount = 0;
            obj.GetComponent<HCharacterController>().ControllOFF();
        }
        itemCollider.isCast = false;
        skeletonAnimation.GotoAndPlayByFrame("jump", 1);
        // Both obj and the body are checked again because either can be destroyed during the
        // sprintT wait; without a Rigidbody2D nothing is launched, but the idle reset still runs.
        StartCoroutine(HTimer.InTimingPa(sprintT, t1 => { }, () =>
        {
            if (player != null)
            {
                if (obj != null)
                {
                    if (obj.CompareTag("Player"))
                    {
                        obj.GetComponent<HCharacterController>().ControllON();
                        obj.GetComponent<HCharacterController>().animator.SetTrigger("jump");
                    }
                }

                AudioManager.Instance.PlayAudioClip("Audio_Spring");
                // Follows the v = sqrt(2gh) shape: with gravityScale 1 and speed 4 the launch
                // speed is sqrt(1 × 2 × 4 × 10.5) = sqrt(84) ≈ 9.17 along transform.up.
                player.velocity = new Vector2(transform.up.normalized.x, transform.up.normalized.y) *
                                  Mathf.Sqrt(player.gravityScale * 2.0f * speed * 10.5f);
            }
            StartCoroutine(HTimer.Timing(0.5f, () =>
            {               
                skeletonAnimation.GotoAndPlayByFrame("idle", 0);
                itemCollider.isCast = true;
            }));

        }));
    }
}
