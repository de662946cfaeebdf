/*
 * Moving-platform variant that kills the current player on touch and mirrors its skeleton
 * animation to face its direction of travel.
 */
using UnityEngine;

public class DYFCItem : PlatformItem
{
    public HSkeletonAnimation skeletonAnimation;

    /// <summary>
    /// Registers only the trigger enter and exit handlers and does not call base.Start.
    /// </summary>
    protected override void Start()
    {
        //部分横板不需要设置TriggerEnter , 默认大多都需要Trigger
        coreCollider.SetTriggerEnterEvent(OnTriggerOtherEnter);
        coreCollider.SetTriggerExitEvent(OnTriggerOtherExit);
    }

    public override void HoldOn()
    {
        base.HoldOn();

        GetComponentInChildren<SpriteRenderer>().flipX = false;
    }

    protected override void OnPlayerTouch(GameObject player)
    {
        base.OnPlayerTouch(player);
        if (player.CompareTag("Player"))
        {
            CharacterManager.Instance.currentPlayer.PlayerDead();
        }
    }

    protected override void OnTransferDirection(Vector3 direction)
    {
        base.OnTransferDirection(direction);
        // The skeleton faces left whenever the direction has a negative x, for example (-1, 0, 0).
        skeletonAnimation.FlipX = direction.x<0;
    }
}
