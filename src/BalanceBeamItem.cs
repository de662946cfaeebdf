/*
 * Drives a two-pan balance: trigger callbacks on the left and right boards record a 0-or-1 weight
 * for each side and reparent rigid bodies onto the board they rest on. Each stay callback runs
 * CheckAndMove. When one side outweighs the other and no move is running, CheckAndMove starts a
 * coroutine that turns three gears and shifts all three boards. moveState blocks a second move
 * until the completion callback clears it, and HoldOn puts the side boards back at their start
 * positions.
 */
using UnityEngine;

public class BalanceBeamItem : SceneItemBase
{
    public Transform[] gearGroup;
    public GameObject balanceBoardLeft;
    public GameObject balanceBoardHorizen;
    public GameObject balanceBoardRight;
    private float ropeLength = 4;

    /// <summary>
    /// Only ever 0 or 1. A side counts as heavier only when it holds an object and the other holds
    /// none, so both sides occupied starts no move.
    /// </summary>
    private float weightLeft = 0; //左边的权值
    private float weightRight = 0;

    /// <summary>
    /// Restored by HoldOn. CheckAndMove starts a move only while the sinking board is less than 0.2
    /// below its start height, for example above -1.1 for the left board.
    /// </summary>
    private Vector3 leftPos = new Vector3(-1.5f, -0.9f);
    private Vector3 rightPos = new Vector3(1.5f, -0.9f);

    /// <summary>
    /// Set before the coroutine starts and reset to 0 only by its completion callback, so stay
    /// callbacks during a move start nothing.
    /// </summary>
    private int moveState = 0; //天平移动的状态-1左下降1右下降 三个状态
    private Vector2 moveSwitch;

    protected override void Init()
    {
        base.Init();

        balanceBoardLeft.GetComponentInChildren<SceneItemCollider>().SetTriggerStayEvent(g =>
        {
            CollisonEvent(g, 0, balanceBoardLeft.transform);
            weightLeft = 1;
            CheckAndMove(g);
        });
        balanceBoardLeft.GetComponentInChildren<SceneItemCollider>().SetTriggerExitEvent(g =>
        {
            CollisonEvent(g, 1, balanceBoardLeft.transform);
            g.transform.SetParent(null);
            weightLeft = 0;
        });
        balanceBoardRight.GetComponentInChildren<SceneItemCollider>().SetTriggerStayEvent(g =>
        {
            CollisonEvent(g, 0, balanceBoardRight.transform);
            weightRight = 1;
            CheckAndMove(g);
        });
        balanceBoardRight.GetComponentInChildren<SceneItemCollider>().SetTriggerExitEvent(g =>
        {
            CollisonEvent(g, 1, balanceBoardRight.transform);
            g.transform.SetParent(null);
            weightRight = 0;
        });
    }

    /// <summary>
    /// number 0 attaches g to board and 1 detaches it. Only objects with a Rigidbody2D on layer 11
    /// or 12 are affected, and both layers are handled the same way.
    /// </summary>
    private void CollisonEvent(GameObject g, int number, Transform board)
    {
        if (g.GetComponent<Rigidbody2D>() != null)
        {
            switch (number)
            {
                case 0:
                    if(g.layer == 12)
                    {
                        g.transform.SetParent(board);
                    }
                    else if (g.layer == 11)
                    {
                        g.transform.SetParent(board);
                    }
                    break;
                case 1:
                    if (g.layer == 12)
                    {
                        g.transform.SetParent(null);
                    }
                    else if (g.layer == 11)
                    {
                        g.transform.SetParent(null);
                    }
                    break;
            }
        }
    }

    private void CheckAndMove(GameObject go)
    {
        // Example: the left pan holds an object (1), the right is empty (0), nothing is moving,
        // and the left board sits at its start y of -0.9, above -1.1, so the left side sinks.
        if (weightLeft > weightRight && moveState == 0&&balanceBoardLeft.transform.localPosition.y > leftPos.y-0.2f)
        {
            if (go.CompareTag("Player"))
            {
                go.transform.SetParent(balanceBoardLeft.transform);
            }
            moveState = -1;
            // HTimer.InTiming receives a per-frame step, a test of the left board's local height
            // against -1.905, and a completion callback. The step reads gearGroup[0..2], so at
            // least three gears are needed.
            StartCoroutine(
                HTimer.InTiming(() =>
                {
                    for (int i = 0; i < 3; ++i)
                    {
                        gearGroup[i].Rotate(Vector3.forward, 90f * Time.deltaTime);
                    }
                    // ropeLength / 3 gives 4/3 units per second on every board, along each board's
                    // local axes.
                    balanceBoardLeft.transform.Translate(Vector2.down * ropeLength / 3 * Time.deltaTime);
                    balanceBoardHorizen.transform.Translate(Vector2.left * ropeLength / 3 * Time.deltaTime);
                    balanceBoardRight.transform.Translate(Vector2.up * ropeLength / 3 * Time.deltaTime);
                }, () => balanceBoardLeft.transform.localPosition.y > -1.905f, () =>
                {
                    moveState = 0;
                }));
        }
        if (weightLeft < weightRight && moveState == 0&&balanceBoardRight.transform.localPosition.y > rightPos.y - 0.2f)
        {
            if (go.CompareTag("Player"))
            {
                go.transform.SetParent(balanceBoardRight.transform);
            }
            moveState = 1;
            StartCoroutine(
                HTimer.InTiming(() =>
                {
                    for (int i = 0; i < 3; ++i)
                    {
                        gearGroup[i].Rotate(Vector3.back, 90f * Time.deltaTime);
                    }
                    {
                        balanceBoardLeft.transform.Translate(-Vector2.down * ropeLength / 3 * Time.deltaTime);
                        balanceBoardHorizen.transform.Translate(-Vector2.left * ropeLength / 3 * Time.deltaTime);
                        balanceBoardRight.transform.Translate(-Vector2.up * ropeLength / 3 * Time.deltaTime);
                    }
                }, () => balanceBoardRight.transform.localPosition.y > -1.905f, () =>
                {
                    moveState = 0;
                }));
        }
    }

    public override void HoldOff()
    {
        base.HoldOff();
    }

    public override void HoldOn()
    {
        base.HoldOn();
        // Only the side boards are repositioned; the horizontal bar and the gears keep their
        // transforms.
        balanceBoardLeft.transform.localPosition = leftPos;
        balanceBoardRight.transform.localPosition = rightPos;
    }

    public override void OnCreate()
    {
        base.OnCreate();
    }
}
