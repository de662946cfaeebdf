/*
 * Implements a spring that, on collision, compresses over sprintT seconds while carrying the
 * touching object down. It then launches that object along its own up direction and expands back
 * over the same time. mCollider.isCast is cleared for the whole bounce and set back to true when
 * the expansion ends, and HoldOn and HoldOff also set it to true. The launch strength comes from
 * the "slider_height" meta value.
 */
using System.Collections.Generic;
using UnityEngine;

public class SpringItem : SceneItemBase
{
    public SceneItemCollider mCollider;
    
    public Sprite[] sprites;

    float speed = 2f;

    float sprintT = 0.3f;

    float offsetScale = 0.35f;
    AudioClip clip;
    void Start()
    {
        mCollider.SetCollisonEnterEvent(onTriggerItem);
        clip = AssetManager.Instance.LoadAudioClip(this.SceneItemInfo.audioPath);
    }

    void Update()
    {
       
    }

    public override void HoldOn()
    {
        base.HoldOn();
        mCollider.isCast = true;
    }

    public override void HoldOff()
    {
        base.HoldOff();
        mCollider.isCast = true;
    }

    protected override void UpdateParameter(List<MetaValue> values)
    {
        base.UpdateParameter(values);
        Debug.Log("你好");
        MetaValue slider_Height = values.Find((v1) =>
        {
            return v1.tag == "slider_height";
        });
        if (slider_Height != null)
        {
       
            // float.Parse throws if the stored value is not a number.
            speed = float.Parse(slider_Height.value);
            Debug.Log(speed);
        }
    }
    void onTriggerItem(GameObject obj)
    {
        Rigidbody2D rigid = obj.GetComponent<Rigidbody2D>();

        if (obj.CompareTag("Player"))
        {
            // A player who is already held is ignored. Otherwise the player is held for the
            // compression and given a jump count of 1.
            if (obj.GetComponent<HCharacterController>().isHold)
                return;
            obj.GetComponent<HCharacterController>().jumpCount = 1;
            obj.GetComponent<HCharacterController>().HoldON();
        }

        mCollider.isCast = false;

        // The original scale and positions are captured once, and every frame computes from them,
        // so repeated frames do not accumulate offsets.
        float defaultScaleY = transform.localScale.y;
        Vector3 defaultScale = transform.localScale;
        Vector3 defaultPos = transform.position;

        Vector3 defaultObjPos = obj.transform.position;
        // 第一个过程
        StartCoroutine(HTimer.InTimingPa(sprintT, (t) =>
        {
            // t is scaled by 1/sprintT into the range 0 to 1, so the Y scale goes from its
            // original value down to offsetScale (0.35) over 0.3 seconds.
            defaultScale.y = Mathf.Lerp(defaultScaleY, offsetScale, t * (1 / sprintT));
            transform.localScale = defaultScale;
            transform.position = Vector3.zero;
            // The spring slides down along its own axis by half the fraction of height lost, so at
            // full compression from Y scale 1 it moves (1-0.35)/1*0.5 = 0.325 units.
            transform.position = defaultPos + -transform.up.normalized * (defaultScaleY - defaultScale.y) / defaultScaleY * 0.5f;

            if (obj != null)
            {
                obj.transform.position = Vector3.zero;
                // The carried object moves 0.8 of the lost fraction, which is 0.52 units at full
                // compression, so it sinks further than the spring body.
                obj.transform.position = defaultObjPos + -transform.up.normalized * (defaultScaleY - defaultScale.y) / defaultScaleY * 0.8f;
            }
        }, () =>
        {
            // 弹射出去的瞬间
            if (rigid != null)
            {
                if (obj != null)
                {
                    if (obj.CompareTag("Player"))
                    {
                        obj.GetComponent<HCharacterController>().HoldOff();
                        // 改变角色的状态
                        obj.GetComponent<HCharacterController>().animator.SetTrigger("jump");
                    }
                }
                // The launch velocity is sqrt(gravityScale*2*speed*10.5) along the spring's up
                // direction. With gravityScale 1 and speed 2 that is sqrt(42), about 6.48.
                AudioManager.Instance.PlayAudioClip(clip, mScenePos);
                // 给跳跃的物体一个弹射力
                rigid.velocity = new Vector2(transform.up.normalized.x, transform.up.normalized.y) * Mathf.Sqrt(rigid.gravityScale * 2 * speed * 10.5f);
            }

            // 第二个过程
            StartCoroutine(HTimer.InTimingPa(sprintT, (t) =>
            {
                // The expansion mirrors the compression, interpolating from offsetScale back to
                // the original Y scale.
                defaultScale.y = Mathf.Lerp(offsetScale, defaultScaleY, t * (1 / sprintT));
                transform.localScale = defaultScale;
                transform.position = Vector3.zero;
                transform.position = defaultPos + -transform.up.normalized * (defaultScaleY - defaultScale.y) / defaultScaleY * 0.5f;
            }, () =>
            {
                mCollider.isCast = true;
            }));
        }));
    }
}
