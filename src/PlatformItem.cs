/*
 * Moves a platform back and forth along one axis and carries players on it by parenting them to
 * it. HoldOff arms the motion from mScenePos and the edited direction and range, and Update
 * reverses it once it has travelled moveRange. The core trigger reverses it early when something
 * other than another platform lies ahead. HoldOn stops it and snaps it back to mScenePos.
 * Subclasses react through OnTransferDirection and OnPlayerTouch.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlatformItem : SceneItemBase
{
    private float speed = 0.2f;
    private Vector2 startPos;
    private Vector2 endPos;
    private Vector2 direction = Vector2.up;
    private float moveRange = 2;
    /// <summary>
    /// Keeps Vector2's zero default until a toggle_direction value arrives; HoldOff copies it into
    /// direction, so with zero the platform stays put.
    /// </summary>
    private Vector2 defaultDirection;
    public bool isMove;
    public SceneItemCollider Scenecollider;
    public SceneItemCollider coreCollider;
    private Rigidbody2D rd2d;

    protected virtual void Start()
    {
        Scenecollider.SetCollisonEnterEvent(OnPlayerEnter);
        Scenecollider.SetCollisonExitEvent(OnPlayerExit);
        coreCollider.SetTriggerEnterEvent(OnTriggerOtherEnter);
        coreCollider.SetTriggerExitEvent(OnTriggerOtherExit);
        startPos = mScenePos;
    }


    protected void OnTriggerOtherEnter(GameObject other)
    {
        if (!other.CompareTag("PlatformItem") && isMove)
        {
            Vector2 currentPos = transform.position;
            // VectorNormalize reduces the offset to a unit step on the axis of travel, so this
            // tests whether the other object lies ahead: moving up with the object above gives up
            // == up, and the platform turns back.
            if ((Vector2) VectorNormalize(currentPos, other.transform.position) == direction)
            {
                direction = -direction;
                Vector2 temp = endPos;
                endPos = startPos;
                startPos = temp;
                OnTransferDirection(direction);
            }

            // Runs for every non-platform object while moving, whether or not the direction
            // flipped.
            OnPlayerTouch(other);
        }
    }

    protected virtual void OnTransferDirection(Vector3 direction)
    {
    }

    protected void OnTriggerOtherExit(GameObject other)
    {
    }

    protected virtual void OnPlayerTouch(GameObject player)
    {
    }

    private void Update()
    {
        if (isMove)
        {
            transform.Translate(direction * speed * Time.deltaTime);
            // Swapping makes the far end the new start, so the next turn comes moveRange past it.
            // From (0,0) moving up with range 2, it turns once y passes 2, then again once it
            // drops more than 2 below (0,2).
            if (Vector2.Distance(startPos, transform.position) > moveRange)
            {
                Vector2 temp = endPos;
                endPos = startPos;
                startPos = temp;
                direction = -direction;
                OnTransferDirection(direction);
            }
        }
    }

    private void OnPlayerEnter(GameObject player)
    {
        // Parenting makes the player move with the platform's translation; exit hands the player
        // back to the scene root.
        player.transform.SetParent(transform);
    }

    private void OnPlayerExit(GameObject player)
    {
        player.transform.SetParent(null);
    }

    public override void HoldOff()
    {
        base.HoldOff();
        isMove = true;
        startPos = mScenePos;
        direction = defaultDirection;
        endPos = direction * moveRange + mScenePos;
    }

    public override void HoldOn()
    {
        base.HoldOn();
        isMove = false;
        startPos = mScenePos;
        transform.position = mScenePos;
    }

    protected override void UpdateParameter(List<MetaValue> values)
    {
        base.UpdateParameter(values);
        MetaValue metaValue = values.Find(v1 => v1.tag == "toggle_direction");
        if (metaValue != null)
        {
            // Read before slider_move below, so endPos uses the new direction when both arrive in
            // one list.
            direction = GetDirection(float.Parse(metaValue.value));
            defaultDirection = direction;
        }

        MetaValue metaValue1 = values.Find(v1 => v1.tag == "toggle_speed");
        if (metaValue1 != null)
        {
            speed = float.Parse(metaValue1.value);
        }

        MetaValue metaValue2 = values.Find(v1 => v1.tag == "slider_move");
        if (metaValue2 != null)
        {
            moveRange = float.Parse(metaValue2.value);
            endPos = defaultDirection * moveRange + mScenePos;
        }
    }

    Vector2 GetDirection(float index)
    {
        Vector2 value = Vector2.left;
        // The cast truncates, so 1.9 selects down; values outside 0 to 3 fall back to left.
        switch ((int) index)
        {
            case 0:
                value = Vector2.up;
                break;
            case 1:
                value = Vector2.down;
                break;
            case 2:
                value = Vector2.left;
                break;
            case 3:
                value = Vector2.right;
                break;
        }

        return value;
    }

    Vector3 VectorNormalize(Vector3 start, Vector3 end)
    {
        Vector3 offset = end - start;
        Vector3 value = Vector3.zero;
        // Only the axis of travel is checked; an offset of zero on that axis gives down or left.
        if (direction.x == 0)
        {
            if (offset.y > 0)
            {
                value = Vector3.up;
            }
            else
            {
                value = Vector3.down;
            }
        }
        else
        {
            if (offset.x > 0)
            {
                value = Vector3.right;
            }
            else
            {
                value = Vector3.left;
            }
        }

        return value;
    }
}
