/*
 * Implements an arrow tower that, once active, repeatedly plays an attack animation and fires
 * pooled arrows to the left, to the right or both ways. A shot is skipped when a solid obstacle
 * sits in the adjacent cell. Init loads the arrow prefab and a named object pool, and
 * UpdateParameter reads the direction and interval from editor meta values. HoldOff starts a
 * repeating chain of coroutines, and HoldOn stops every coroutine on the component and destroys
 * the arrows the pool holds as unused.
 */
using System;
using UnityEngine;

public class SceneItemTower : SceneItemBase
{
    bool isTrue;
    GameObject arrow;
    /// <summary>
    /// Set from "slider_count" as an integer and multiplied by 0.2 to give the argument of the
    /// inner firing timer in HoldOff.
    /// </summary>
    float interval = 1;
    /// <summary>
    /// -1 fires left, 1 fires right and 0 fires both ways, as read from "toggle_direction".
    /// </summary>
    int launchDirection = -1;
    Coroutine coroutine;
    public HSkeletonAnimation skeletonAnimation;
    public SceneItemCollider itemCollider;
    HObjectPool<arrow1309> arrowPool;
    protected override void Init()
    {
        base.Init();

        arrow = AssetManager.Instance.LoadGameObject("arrow1309");
        arrowPool = BerryObjectPool.GetAndCreateObjectPool<arrow1309>("SceneItemTower");
        skeletonAnimation.GotoAndPlayByFrame("idle", 0);
    }

    /// <summary>
    /// A shot is cancelled when the neighbouring cell holds an item with no Rigidbody2D but with a
    /// non-trigger Collider2D. Items that have a Rigidbody2D or only a trigger collider do not
    /// block it.
    /// </summary>
    void Launch(int ldireciton)
    {
        if (ldireciton == -1)
        {
            // 当前节点是否是箱子，阻挡物或者可撞的阻挡物
            SceneItemBase nextItem = EditMesh.Instance.GetSceneItemOne(Vector2.left + mScenePos);
            if (nextItem != null)
            {
                Rigidbody2D rb2d = nextItem.GetComponent<Rigidbody2D>();
                if (rb2d == null)
                {
                    Collider2D col2d = nextItem.GetComponent<Collider2D>();
                    if (col2d != null && !col2d.isTrigger)
                    {
                        return;
                    }
                }
            }
        }
        else if (ldireciton == 1)
        {
            SceneItemBase nextItem = EditMesh.Instance.GetSceneItemOne(Vector2.right + mScenePos);
            if (nextItem != null)
            {
                Rigidbody2D rb2d = nextItem.GetComponent<Rigidbody2D>();
                if (rb2d == null)
                {
                    Collider2D col2d = nextItem.GetComponent<Collider2D>();
                    if (col2d != null && !col2d.isTrigger)
                    {
                        return;
                    }
                }
            }
        }

        // An arrow is reused from the pool when one is available, otherwise a new one is
        // instantiated from the prefab loaded in Init. Either way it is recycled into the pool
        // later.
        arrow1309 arrowObj = null;
        if (arrowPool.HasNext())
        {
            arrowObj = arrowPool.GetObject();
            arrowObj.gameObject.SetActive(true);
        }
        else
        {
            arrowObj = UnityEngine.Object.Instantiate(arrow).GetComponent<arrow1309>();
        }
        // The arrow spawns one unit horizontally in the firing direction and 0.3 units above the
        // tower's position.
        arrowObj.transform.position = transform.position + new
        Vector3(ldireciton, 0) + Vector3.up * 0.3f;

        AudioManager.Instance.PlayAudioClip("Audio_arrow");
        arrowObj.Launch(ldireciton, 10);

        // After 3 seconds the arrow is deactivated and returned to the pool, whether or not it hit
        // anything.
        StartCoroutine(HTimer.Timing(3.0f, () =>
        {
            arrowObj.gameObject.SetActive(false);
            arrowPool.RecycleObject(arrowObj);
        }));
    }

    protected override void UpdateParameter(System.Collections.Generic.List<MetaValue> values)
    {
        base.UpdateParameter(values);
        MetaValue toggle_direction = values.Find((v) =>
        {
            return v.tag == "toggle_direction";
        });
        MetaValue slider_count = values.Find((v) =>
        {
            return v.tag == "slider_count";
        });
        if (toggle_direction != null)
        {

            // int.Parse throws if the stored value is not an integer.
            launchDirection = int.Parse(toggle_direction.value);
        }

        if (slider_count != null)
        {
            interval = int.Parse(slider_count.value);
        }
    }

    public override void HoldOff()
    {
        base.HoldOff();
        // Only this outer repeating coroutine is stored in the field. The nested timers it starts
        // (attack burst, delayed launches, return to idle) are reachable only through
        // StopAllCoroutines.
        coroutine = StartCoroutine(HTimer.IntervalTiming(2, () =>
       {
           skeletonAnimation.GotoAndPlayByFrame("attack", 1);
           StartCoroutine(HTimer.IntervalTiming(0.2f * interval, 0.2f, () =>
           {
               if (launchDirection == 0)
               {
                   StartCoroutine(HTimer.Timing(0.5f, () =>
                  {
                      Launch(-1);
                      Launch(1);
                  }));
                   // 左右发射
               }
               else
               {
                   StartCoroutine(HTimer.Timing(0.5f, () =>
                   {
                       Launch(launchDirection);
                   }));
                   // 单个发射
               }
           }));
           StartCoroutine(HTimer.Timing(1, () =>
           {
               skeletonAnimation.GotoAndPlayByFrame("idle", 0);
           }));
       }));
    }
    /// <summary>
    /// HoldOn tears down what HoldOff started, stopping the firing coroutines and disposing of the
    /// pooled arrows.
    /// </summary>
    public override void HoldOn()
    {
        base.HoldOn();
        if (coroutine != null)
        {
            // Runs only if HoldOff stored a coroutine, and it stops every coroutine on this
            // component, including pending 3-second recycle timers.
            StopAllCoroutines();
        }
        if (arrowPool != null)
        {
            // Only arrows currently held as unused by the pool are destroyed before the pool is
            // emptied.
            arrow1309[] objs = arrowPool.GetAllUnuseObjects();
            Debug.LogError("清理+" + objs.Length);
            for (int i = 0; i < objs.Length; i++)
            {
                GameObject.Destroy(objs[i].gameObject);
            }
            arrowPool.ClearPool();
        }

    }

    public override void OnCreate()
    {
        base.OnCreate();
    }
}
