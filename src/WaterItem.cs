/*
 * A switchable water column that lifts objects inside it. Init wires the triggers. The top
 * collider sets a Player's gravity scale to 1 on entry and 3.69 on exit. The body collider zeroes
 * velocity on entry, pushes non-insect bodies upward while pulling them toward its centre, and
 * drives Player animations. Each frame, a raycast of length height shortens the water when it hits
 * something that has no rigidbody. Switching toggles the water object and swaps the sprite to
 * sprites[1] when on and sprites[0] when off; HoldOn switches it off.
 */
using System.Collections.Generic;
using UnityEngine;

public class WaterItem : SceneItemBase
{
    public GameObject water;
    public GameObject bottom;
    public SpriteRenderer srenderer;
    public Sprite[] sprites;
    private float offsetheight = 2;
    private float speed = 2;
    private float height = 3;

    public SceneItemCollider itemCollider;
    public SceneItemCollider topcollider;
    public SceneItemCollider actionCollider;
    private GameObject target;

    private float interval;
    public override void HoldOff()
    {
        base.HoldOff();

    }

    public override void HoldOn()
    {
        base.HoldOn();
        Switch(false);
    }

    protected override void SwitchOFF()
    {
        base.SwitchOFF();
        water.SetActive(false);
        srenderer.sprite = sprites[0];
    }

    protected override void SwitchON()
    {
        base.SwitchON();
        water.SetActive(true);
        srenderer.sprite = sprites[1];
    }

    protected override void Init()
    {
        base.Init();
        topcollider.SetTriggerEnterEvent(delegate (GameObject obj)
        {
            if (obj.CompareTag("Player"))
            {
                obj.GetComponent<Rigidbody2D>().gravityScale = 1;
            }
        });

        topcollider.SetTriggerExitEvent(delegate (GameObject g)
        {
            if (g.CompareTag("Player"))
            {
                g.GetComponent<Rigidbody2D>().gravityScale = 3.69f;
            }
        });

        itemCollider.SetTriggerEnterEvent(delegate (GameObject g)
        {
            if (g.GetComponent<Rigidbody2D>())
                g.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        });
        itemCollider.SetTriggerExitEvent(delegate (GameObject g)
        {
            if (g.CompareTag("Player"))
                CharacterManager.Instance.currentPlayer.mHContoller.ChangeAnimatorClip("idle");
        });
        itemCollider.SetTriggerStayEvent(delegate (GameObject g)
        {
            if(g.CompareTag("Player"))
                CharacterManager.Instance.currentPlayer.mHContoller.PlayAnimation("full", 1);
            if (g.GetComponent<Rigidbody2D>() && !g.CompareTag("insect"))
            {
                var vel = g.GetComponent<Rigidbody2D>().velocity;
                g.GetComponent<Rigidbody2D>().velocity = new Vector2(vel.x, 4);
                // Each frame the object moves a deltaTime-times-6 share of the remaining gap
                // toward the column's centre x. The two-argument Vector3 also eases z toward 0.
                g.transform.position = Vector3.Lerp(g.transform.position, new Vector3(transform.position.x, g.transform.position.y), Time.deltaTime * 6);
            }
        });
    }

    protected override void UpdateParameter(List<MetaValue> values)
    {
        base.UpdateParameter(values);
        var intervalValue = values.Find(v => v.tag == "slider_interval");
        if (intervalValue != null)
        {
            interval = float.Parse(intervalValue.value);
        }

        var heightValue = values.Find(v => v.tag == "slider_height");
        if (heightValue != null)
        {
            height = float.Parse(heightValue.value);
        }
        // Runs even when neither value is present, reapplying the stored height.
        InitParameter();
    }

    void InitParameter()
    {
        // The y scale is height times 0.49: height 3 gives 1.47.
        water.transform.localScale = new Vector3(1,height*0.49f);
    }

    public override void OnCreate()
    {
        base.OnCreate();
    }

    private void Update()
    {
        var hit = Physics2D.Raycast(transform.position, Vector2.up, height, 256);
        // A miss leaves hit.point at zero, so the full height is restored.
        if (hit.point == Vector2.zero)
        {
            water.transform.localScale = new Vector3(1, height * 0.49f);
        }
        else
        {
            // Hits on objects with a rigidbody leave the scale unchanged; other hits set it to the
            // hit distance times 0.49.
            if (hit.rigidbody == null)
                water.transform.localScale = new Vector3(1, Vector2.Distance(transform.position, hit.point) * 0.49f);
        }
    }
}
