/*
 * Fan whose wind is an AreaEffector2D over a box collider. While released (HoldOff), each frame it
 * raycasts from every start point along the sprite's right direction and shortens the wind zone to
 * stop before the nearest hit. Parameters set the full distance and the force. Rotation flips the
 * sprite vertically when the fan is turned 180 degrees.
 */
using UnityEngine;
using System.Collections.Generic;

public class FanItem : SceneItemBase
{
    /// <summary>
    /// 记录射线开始位置
    /// </summary>
    public Transform[] raystartPoints;

    public SpriteRenderer sr;

    /// <summary>
    /// 风力显示
    /// </summary>
    public GameObject[] windRays;

    private float windDistance = 2;

    /// <summary>
    /// 风力大小  力的倍率
    /// </summary>
    private float windSize = 1;

    /// <summary>
    /// 风力区域碰撞体
    /// </summary>
    public BoxCollider2D windZoneCollider;
    /// <summary>
    /// 风力效果提供
    /// </summary>
    public AreaEffector2D windZoneEffector;

	private bool isTrun;
    void Update()
    {
		if (isTrun) {
			DetectionRay ();
		}
    }

    public override void SetRotate(float angle)
    {
        base.SetRotate(angle);
        Debug.Log("云"+this.transform.rotation);
        // A rotation quaternion z of exactly ±1 means a half turn about z, so the sprite is
        // flipped to stay upright.
        if (this.transform.rotation.z==-1|| this.transform.rotation.z==1)
            sr.flipY = true;
        else
            sr.flipY = false;

    }   
    public override void OnRotate()
    {
        base.OnRotate();
        if (this.transform.rotation.z == -1 || this.transform.rotation.z == 1)
            sr.flipY = true;
        else
            sr.flipY = false;
    }

    /// <summary>
    /// 检测碰撞
    /// </summary>
    public void DetectionRay()
    {
        float size = this.windDistance;
        for (int i = 0; i < raystartPoints.Length; i++)
        {
            RaycastHit2D hit = Physics2D.Raycast(raystartPoints[i].position, GetComponentInChildren<SpriteRenderer>().transform.right, this.windDistance, 256);
            if (hit.transform != null)
            {
                // The distance is measured between the centres of the hit object and the fan, not
                // from the hit point.
                float dis = Vector3.Distance(hit.transform.position, this.transform.position);
                // For example, windDistance 2 and a hit object 1.8 away give min(2, 1.3) = 1.3.
                size = Mathf.Min(size, dis - 0.5f);
            }
        }
        SetWindZone(size);
    }

	public override void HoldOff ()
	{
		base.HoldOff ();
		isTrun = true;
		// This enables up to three ray visuals, depending on distance. A distance of 2.5 enables
		// indices 0, 1 and 2, so windRays must hold that many.
		for (int i = 0; i < Mathf.Clamp(this.windDistance, 0, 3); i++)
		{
			windRays[i].SetActive(true);
		}
	}

	public override void HoldOn ()
	{
		base.HoldOn ();
		isTrun = false;
		for(int i=0;i<windRays.Length;i++)
		{
			windRays[i].SetActive(false);
		}
	}

    protected override void UpdateParameter(List<MetaValue> values)
    {
        base.UpdateParameter(values);
        MetaValue distance = values.Find(v1 => v1.tag == "slider_distance");
        if (distance != null)
        {
            // float.Parse throws if the value is not numeric.
            windDistance = float.Parse(distance.value);
            SetWindZone(windDistance);
        }
        MetaValue size = values.Find(v1 => v1.tag == "toggle_windsize");
        if (size != null)
        {
            windSize = float.Parse(size.value);
            windZoneEffector.forceMagnitude = windSize;
        }
    }


    public void SetWindZone(float size)
    {
        this.windZoneCollider.size = new Vector2(size, 1);
        // The offset keeps the zone's near edge fixed at -0.5. Size 3 gives offset 1, spanning
        // -0.5 to 2.5, and any size up to 1 gives offset 0.
        this.windZoneCollider.offset = new Vector2((Mathf.Clamp(size - 1, 0, 100)) * 0.5f, 0);
    }
}
