/*
 * Stretches and aims the target transform so it spans from a start point to an end point. It
 * resizes the target along y or z and shifts it by half the span so it sits between the points.
 * ReserseMove(float) repeats that resizing in a coroutine while moving the target forward until it
 * nears m_endPos.
 */
using UnityEngine;

public class LineCollider : MonoBehaviour
{
    /// <summary>
    /// 视觉伸缩倍数
    /// </summary>
    public float scale_coefficient = 1;

    /// <summary>
    /// 碰撞长度为视觉长度的倍数
    /// </summary>
    public float offset = 4.5f;

    public Transform target;
    public Vector3 m_startPos = Vector3.zero;
    public Vector3 m_endPos = Vector3.zero;

	// Use this for initialization
	void Start () {
	}

    /// <summary>
    /// 设置开始点
    /// </summary>
    /// <param name="startPos"></param>
    public void SetStartPos(Vector3 startPos)
    {
        // A zero start counts as unset; otherwise this object's y and z scale reset before it
        // moves.
        if (m_startPos != Vector3.zero)
        {
            transform.localScale = new Vector3(transform.localScale.x, 0.1f, 1);
        }
        transform.position = startPos;
        m_startPos = startPos;
    }

    /// <summary>
    /// 设置终点
    /// </summary>
    /// <param name="endPos"></param>
    public void setEndPosition(Vector3 endPos)
    {
        if(m_endPos == endPos)
        {
            return;
        }
        SetStartPos(m_startPos);
        
        if (target.up != endPos - transform.position)
        {
            target.up = (endPos - transform.position).normalized;
        }

        Vector3 scaleVector = target.localScale;
        // Vector2.Distance ignores z: from (0,0) to (3,4) dis is 5, so with offset 4.5 the y scale
        // grows by 22.5 and the target moves 2.5 along up.
        float dis = Vector2.Distance(endPos, m_startPos);
        scaleVector.y = scaleVector.y + dis * offset;
        target.localScale = scaleVector;
        target.Translate(target.up * dis / 2, Space.World);
        m_endPos = endPos;
    }

    /// <param name="startPos"></param>
    public void ReserseMove(Vector3 startPos)
    {
        SetStartPos(startPos);
        Vector3 scaleVector = target.localScale;
        float dis = Vector3.Distance(startPos, m_endPos) + 0.15f;
        scaleVector.z = dis;
        target.localScale = scaleVector;
        // Translate without a Space argument reads this vector in the target's local space.
        target.Translate(target.forward * dis / 2);
    }

    public void ReserseMove(float speed)
    {
        StartCoroutine(HTimer.InTiming(() =>
        {
            Vector3 scaleVector = target.localScale;
            float dis = Vector3.Distance(target.position, m_endPos) * 2 * 1.03f;
            scaleVector.z = dis;
            target.localScale = scaleVector;
            target.Translate(target.forward * speed/2 *Time.deltaTime);
        }, () =>
        {
            // Returns true while the target is farther than 0.1 from m_endPos.
            if (Vector3.Distance(target.position, m_endPos) > 0.1f) return true;
            return false;
        }));
    }

    // Update is called once per frame
    void Update () {
		
	}
}
