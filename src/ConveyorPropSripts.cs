/*
 * Moves whatever rests on a conveyor tile sideways and drives the tile's Spine belt animation.
 * Init hooks stay and exit handlers onto the tile's collider. While something touches it and
 * isTrigger is false, the player gets a horizontal push through its controller's outside velocity,
 * and any other body has its velocity overwritten. Leaving clears the push. UpdateParameter reads
 * the editor toggles into speed and direction, and Update keeps the animation rate tied to speed,
 * freezing it while isTrigger is set.
 */
using System.Collections.Generic;
using UnityEngine;

public class ConveyorPropSripts : ReceiverItemBase
{
    [SerializeField]
    SceneItemCollider ConveyorCollider;
    [SerializeField]
    BoxCollider2D ConveyorBoxCollider2D;
    private Rigidbody2D playerRigidbody2D;
    public HSkeletonAnimation hSkeletonAnimation;
    //水平速度
    [SerializeField]
    private float speed = 2;
    //移动的方向 -1表示向左走，1表示向右走
    [SerializeField]
    private int direction = -1;
    protected override void Init()
    {
        base.Init();
        ConveyorCollider.SetCollisonStayEvent((g) =>
        {
            if (!isTrigger)
            {
                // Only the non-player branch below uses this cached body.
                playerRigidbody2D = g.GetComponent<Rigidbody2D>();
                if (g.CompareTag("Player"))
                {
                    //限制player的水平速度
                    Debug.Log("速度：" + speed + "==方向：" + direction);
                    // While the player is being carried, the walk animation plays only if the
                    // player is also steering, that is, when velocityDelta is nonzero.
                    if (CharacterManager.Instance.currentPlayer.mHContoller.velocityDelta != Vector2.zero)
                    {
                        CharacterManager.Instance.currentPlayer.mHContoller.isPlayMoveAnimation = true;
                    }
                    else
                    {
                        CharacterManager.Instance.currentPlayer.mHContoller.isPlayMoveAnimation = false;
                    }
                    // Example: direction -1 and speed 2 give (-2, 0). The controller receives this
                    // as an outside velocity instead of having its body velocity written directly.
                    CharacterManager.Instance.currentPlayer.mHContoller.velocityDeltaOutSide = direction * Vector2.right * speed;
                }
                else
                {
                    if (playerRigidbody2D)
                    {
                        // The whole velocity is replaced, so the body's vertical velocity becomes
                        // zero on every stay callback.
                        playerRigidbody2D.velocity = direction * Vector2.right * speed;
                    }
                }
               
            }
        });
        ConveyorCollider.SetCollisonExitEvent((k) =>
        {
            if (k.CompareTag("Player"))
            {
                // Only the cell the belt carries toward is checked. If that cell holds another
                // tile with the same ID, the player is stepping onto more conveyor, so
                // isPlayMoveAnimation is left unchanged.
                if (direction == -1)
                {
                    var left = EditMesh.Instance.GetSceneItemOne(mScenePos + Vector2.left);
                    if (left == null || left.ID != ID)
                    {
                        CharacterManager.Instance.currentPlayer.mHContoller.isPlayMoveAnimation = true;
                    }
                }
                else
                {
                    var right = EditMesh.Instance.GetSceneItemOne(mScenePos + Vector2.right);
                    if (right == null || right.ID != ID)
                    {
                        CharacterManager.Instance.currentPlayer.mHContoller.isPlayMoveAnimation = true;
                    }
                }
              // The push is cleared on every player exit, whatever the neighbour is.
              CharacterManager.Instance.currentPlayer.mHContoller.velocityDeltaOutSide = Vector2.zero;
            }
        });
        Debug.Log($"离开=======速度：{speed}==方向：{ direction}");

    }
    private void Update()
    {
        // This runs every frame, so the belt stops while isTrigger is set and resumes at speed/3
        // as soon as it clears.
        if (isTrigger)
        {
            hSkeletonAnimation.GetComponent<Spine.Unity.SkeletonAnimation>().timeScale = 0;
        }
        else if(!isTrigger)
        {
            KinematicVelocity(speed);
        }
    }

    protected override void UpdateParameter(List<MetaValue> values)
    {
        base.UpdateParameter(values);
        // The parsed value becomes the new speed. float.Parse throws FormatException if the stored
        // text is not a number.
        MetaValue value = values.Find(v1 => v1.tag == "toggle_bricktype");
        if (value != null)
        {           KinematicVelocity(float.Parse(value.value) );           
        }
        MetaValue value2 = values.Find(v1 => v1.tag == "toggle_direction");
        // The value multiplies the push vector, so -1 pushes left and 1 pushes right. Only 1 flips
        // the skeleton.
        if (value2 != null)
        {           MovingDirection(int.Parse(value2.value));                    
        }
    }
    /// <summary>
    /// 速度
    /// </summary>
    /// <param name="velocity"></param>
    private void KinematicVelocity(float velocity)
    {
        speed = velocity;
        // Example: a velocity of 3 gives timeScale 1, and a velocity of 0 stops the belt
        // animation.
        hSkeletonAnimation.GetComponent<Spine.Unity.SkeletonAnimation>().timeScale = velocity/3;
    }
    /// <summary>
    /// 方向
    /// </summary>
    /// <param name="movingDirection"></param>
    private void MovingDirection(int movingDirection)
    {
        direction = movingDirection;
        Debug.Log(direction);
        hSkeletonAnimation.FlipX = direction == 1;
    }
    public override void HoldOff()
    {
        base.HoldOff();

    }

    public override void HoldOn()
    {
        base.HoldOn();
    }
}
