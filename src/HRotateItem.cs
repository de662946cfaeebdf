/*
 * Spins the object every frame and, when isMovePoint is set, eases its local position back to
 * where it sat at Start.
 */
using UnityEngine;

public class HRotateItem : MonoBehaviour
{
    public float speed;
    public Vector3 axis;

    private bool isTrunSelf = true;
    public bool IsTrun
    {
        get { return isTrunSelf; }
        set { isTrunSelf = value; }
    }

    /// <summary>
    /// 自身回归位置
    /// </summary>
    public bool isMovePoint;

    /// <summary>
    /// Within this distance the position snaps to the start point instead of lerping further.
    /// </summary>
    public float limit = 0.01f;
    public float moveSpeed = 0.25f;

    private Vector3 defaultPoint;

    void Start ()
    {
        defaultPoint = transform.localPosition;
    }
	
	// Update is called once per frame
	void Update ()
    {
		if(isTrunSelf)
        {
            // speed is applied as degrees per frame around axis in local space, with no
            // Time.deltaTime scaling.
            transform.Rotate(axis, speed);
        }
        if(isMovePoint)
        {
            if(Vector3.Distance(defaultPoint, transform.localPosition) > limit)
            {
                transform.localPosition = Vector3.Lerp(transform.localPosition, defaultPoint, moveSpeed * Time.deltaTime);
            }else
            {
                transform.localPosition = defaultPoint;
            }
        }
    }
}
