/*
 * Plant hazard driven by a five-value state whose setter plays Spine animations. The attack
 * collider kills the player while the plant is Idle or Attack. While it is Idle, the outlook
 * collider starts a one-second attack if the player's controller reports isCrtl. OnBombTrigger
 * puts it in Muddle for 2.5 seconds; landing on it during that time moves it to Trample1 and then
 * Trample2, and it finally returns to Idle. A toggle_direction meta mirrors it about the vertical
 * axis.
 */
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;

public class SceneItemCorpseFlower : SceneItemBase,IBombListener
{
    public enum CorpseFlowerState
    {
        Idle,
        Muddle,
        Attack,
        Trample1,
        Trample2
    }
    private int direction;
    public SceneItemCollider attackCollider;
    public SceneItemCollider outlookCollider;
    public HSkeletonAnimation skeletonAnimation;
    CorpseFlowerState corpseFlowerState;
    
    public CorpseFlowerState State
    {
        get
        {
            return corpseFlowerState;
        }
        set
        {
            // Only Idle and Attack change visuals, and the Idle case also reactivates both
            // colliders.
            switch (value)
            {
                case CorpseFlowerState.Idle:
                    skeletonAnimation.GotoAndPlayByFrame("idle", 0, 0);
                    attackCollider.ActiveCollider();
                    outlookCollider.ActiveCollider();
                    break;
                case CorpseFlowerState.Muddle:
                    break;
                case CorpseFlowerState.Attack:
                    skeletonAnimation.GotoAndPlayByFrame("attack", 1, 50);
                    break;
                case CorpseFlowerState.Trample1:
                    break;
                case CorpseFlowerState.Trample2:
                    break;
            }
            corpseFlowerState = value;
        }
    }
    protected override void Init()
    {
        base.Init();
       
        attackCollider.SetTriggerEnterEvent((g)=> {
            if (g.CompareTag("Player"))
            {
                if (State == CorpseFlowerState.Idle ||
                   State == CorpseFlowerState.Attack)
                {
                  
                    g.GetComponent<CharacterBase>().PlayerDead();
                }
                // Reads the current player's controller velocity, not the velocity of the
                // colliding object.
                Vector2 velocity = CharacterManager.Instance.currentPlayer.mHContoller.Velocity;
             
                // A trample needs downward motion below the horizontal component: velocity (1, -3)
                // passes, while (-5, -3) fails because -3 is not below -5.
                if (State == CorpseFlowerState.Muddle
                      && velocity.y < 0
                      && velocity.y < velocity.x)
                {
                    State = CorpseFlowerState.Trample1;
                }
            }
        });

        outlookCollider.SetTriggerStayEvent((g) => {
            if (g.CompareTag("Player"))
            {
                if (State == CorpseFlowerState.Idle)
                {
                    if (g.GetComponent<HCharacterController>().isCrtl)
                    {
                        State = CorpseFlowerState.Attack;
                        // Returns to Idle after one second, which replays the idle animation and
                        // re-enables both colliders.
                        StartCoroutine(HTimer.Timing(1.0f, () => { State = CorpseFlowerState.Idle; }));
                    }

                }
            }
        });

       this.transform.Rotate(Vector3.up, 0,0);
    }

 
    public override void HoldOff()
    {
        base.HoldOff();
        State = CorpseFlowerState.Idle;
    }

    public override void HoldOn()
    {
        base.HoldOn();
       
    }

    public override void OnCreate()
    {
        base.OnCreate();
    }

    protected override void UpdateParameter(List<MetaValue> values)
    {
        base.UpdateParameter(values);
        // When the meta is missing, direction keeps its earlier value.
        MetaValue metavalue = values.Find((MetaValue v) => { return v.tag == "toggle_direction"; });
        if(metavalue != null)
        {
            direction = int.Parse(metavalue.value);
        }
        
        transform.rotation = Quaternion.identity;
        if (direction != 0)
        {
            // A direction of 1 gives a 180° rotation about Y, mirroring the plant; the same
            // assignment is applied again half a second later.
            transform.rotation = Quaternion.Euler(0f, 180 * direction, 0f);
        }
        StartCoroutine(HTimer.Timing(0.5f,()=> 
        {
            transform.rotation = Quaternion.identity;
            if (direction != 0)
            {
                transform.rotation = Quaternion.Euler(0f, 180 * direction, 0f);
            }
            Debug.Log("direciton:" + direction);
        }));
    }

    public void OnBombTrigger()
    {
        // Cancels pending timers, such as the attack-to-idle one, so they cannot cut the muddled
        // period short.
        StopAllCoroutines();
        State = CorpseFlowerState.Muddle;
        StartCoroutine(HTimer.Timing(2.5f, () => 
        {
            // A trample during the 2.5 seconds advances to Trample2; in either case Idle follows
            // 0.5 seconds later.
            if (State == CorpseFlowerState.Trample1)
            {
                State = CorpseFlowerState.Trample2;
            }
            StartCoroutine(HTimer.Timing(0.5f, () =>
            {
                attackCollider.HideCollider();
                State = CorpseFlowerState.Idle;
            }));
        }));
    }
}
