/*
 * Manages a board made of rigidbodies and caches the local positions of the first two. One state
 * freezes the bodies as static and snaps them back to those positions with no rotation; the other
 * returns them to dynamic physics.
 */
using UnityEngine;
using System.Collections.Generic;

public class BoardItem : SceneItemBase
{
    public Rigidbody2D[] allRigidbody;
    /// <summary>
    /// Rest local positions, indexed like allRigidbody. Only two entries are ever stored, so HoldOn
    /// needs allRigidbody to hold no more than two bodies.
    /// </summary>
    private List<Vector3> borad_point_pos = new List<Vector3>();

    void Awake()
    {
        borad_point_pos.Clear();
        borad_point_pos.Add(allRigidbody[0].transform.localPosition);
        borad_point_pos.Add(allRigidbody[1].transform.localPosition);
    }

    protected override void Init()
    {
        base.Init();
    }

    public override void SetPos(Vector2 pos)
    {
        base.SetPos(pos);

        // Positions are captured again after the move, so HoldOn snaps the pieces back to the new
        // placement.
        borad_point_pos[0] = allRigidbody[0].transform.localPosition;
        borad_point_pos[1] = allRigidbody[1].transform.localPosition;
    }

    public override void HoldOn()
    {
        for (int i = 0; i < allRigidbody.Length; i++)
        {
            allRigidbody[i].bodyType = RigidbodyType2D.Static;

            allRigidbody[i].transform.localPosition = borad_point_pos[i];
            allRigidbody[i].transform.localRotation = Quaternion.identity;
        }
    }

    public override void HoldOff()
    {
        for (int i = 0; i < allRigidbody.Length; i++)
        {
            allRigidbody[i].bodyType = RigidbodyType2D.Dynamic;
            allRigidbody[i].isKinematic = false;
        }
    }
}
