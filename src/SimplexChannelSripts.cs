/*
 * Builds a one-way passage from two child colliders and a direction icon. SimplexChannel runs on
 * drag-create and on every parameter update. It locates the trigger and the solid collider and
 * registers this item's trigger enter and exit handlers. On enter, the chosen direction decides
 * whether a body with a Rigidbody2D keeps its layer or is moved to layer 13. Its old layer is
 * recorded in originalLayers, and the exit handler restores it from there.
 */
using System.Collections.Generic;
using UnityEngine;

public class SimplexChannelSripts : SceneItemBase
{

    /// <summary>
    /// Its enter and exit events drive all the layer switching; it sits under the same parent as
    /// the solid collider.
    /// </summary>
    private SceneItemCollider simplexChannelTrigger;
    private SceneItemCollider simplexChannelCollison;
    private Collider2D       colliders;
/// <summary>
/// Layer each object had before being switched to 13. TryAdd keeps the first recorded value if the
/// object re-enters before exiting, so the exit handler restores the real original layer.
/// </summary>
private Dictionary<GameObject,int> originalLayers = new Dictionary<GameObject, int>();
    private Dictionary<GameObject, int> simplexChannelDictionary = new Dictionary<GameObject, int>();

    /// <summary>
    /// Direction 0 to 3, set by StopDirection from the "choice_bricktype" parameter and read by the
    /// trigger handler; it stays 0 until a parameter arrives.
    /// </summary>
    private int directionNumber;
    /// <summary>
    /// Parent of both colliders; it is also rotated by StopDirection to show the direction.
    /// </summary>
    private Transform imageIcon;
    /// <summary>
    /// 初始化调用
    /// </summary>
    protected override void Init()
    {
        base.Init();
    }
   
    /// <summary>
    /// 编辑器拖拽到场景中，重写初始化函数
    /// </summary>
    /// <returns></returns>
    public override bool OnDragCreate()
    {
        base.OnDragCreate();
        // Wires up colliders and handlers so an item placed by dragging works before any parameter
        // update.
        SimplexChannel();
         return true;
    }
   
    /// <summary>
    /// 得到物体的触发器碰撞器
    /// </summary>
    public void SimplexChannel()
    {
         // Both children must exist at these exact paths: Find returns null otherwise, and the
         // GetComponent call on it then throws.
         imageIcon = transform.Find("simplexChannelCollison");
        simplexChannelTrigger = transform.Find("simplexChannelCollison/simplexChannelTrigger").GetComponent<SceneItemCollider>();
        simplexChannelCollison = transform.Find("simplexChannelCollison/SimplexChannelCollison").GetComponent<SceneItemCollider>();
        colliders=simplexChannelCollison.transform.GetComponent<Collider2D>();
        TriggerSimplexChannel();
        CollisonSimplexChannel();

    }
    /// <summary>
    /// 单向通道触发器控制
    /// </summary>
    private void TriggerSimplexChannel()
    {
        simplexChannelTrigger.SetTriggerEnterEvent((a) =>
        {
            // The body may carry its Rigidbody2D on a child; the velocity is sampled only at the
            // moment of entry.
            if (a.GetComponentInChildren<Rigidbody2D>() != null)
            {
                Vector2 velocity = a.GetComponentInChildren<Rigidbody2D>().velocity;
                switch (directionNumber)
                {
                    // Direction 0: a body moving down or nearly still (vy < 0.05) whose position
                    // is more than 0.1 above this item keeps its layer. For example, vy = -2 at
                    // item.y + 0.5 is left alone, while vy = 3 coming from below is switched.
                    case 0:
                        if (velocity.y < 0.05f && a.transform.position.y > transform.position.y + 0.1f)
                        {

                        }
                        else
                        {
// The layer is saved before being overwritten so the exit handler can put it back.
originalLayers.TryAdd(a, a.layer);
                            a.layer = 13;
                            // The solid collider's own layer is also set to 10 each time a body is
                            // switched.
                            simplexChannelCollison.gameObject.layer=10;

                        }
                        break;
                    // Direction 1 mirrors direction 0: a body rising faster than 0.05 whose
                    // position is below item.y + 0.1 keeps its layer.
                    case 1:
                        if (velocity.y > 0.05f && a.transform.position.y < transform.position.y + 0.1f)
                        {

                        }
                        else
                        {
originalLayers.TryAdd(a, a.layer);
                            a.layer = 13;
                            simplexChannelCollison.gameObject.layer = 10;

                        }
                        break;
                    // Direction 2: any body with vx >= 0, including one at rest horizontally,
                    // keeps its layer; only bodies moving left are switched.
                    case 2:
                        if (velocity.x >= 0)
                        {

                        }
                        else
                        {
originalLayers.TryAdd(a, a.layer);
                            a.layer = 13;
                            simplexChannelCollison.gameObject.layer = 10;
                        }
                        break;
                    // Direction 3: any body with vx <= 0 keeps its layer; only bodies moving right
                    // are switched.
                    case 3:
                        if (velocity.x <= 0)
                        {

                        }
                        else
                        {
originalLayers.TryAdd(a, a.layer);
                            a.layer = 13;
                            simplexChannelCollison.gameObject.layer = 10;
                        }
                        break;
                }
            }
        });
    }
    /// <summary>
    /// 单向通道碰撞器控制
    /// </summary>
    private void CollisonSimplexChannel()
    {
        simplexChannelTrigger.SetTriggerExitEvent((a) =>
        {
            // Only bodies recorded on entry are restored, and removing them lets a later entry
            // record afresh; bodies that kept their layer are untouched.
            if (originalLayers.ContainsKey(a))
            {
                 a.layer=originalLayers[a];
                originalLayers.Remove(a);
            }
        });
    }
    /// <summary>
    /// 带入数据格式值函数
    /// </summary>
    /// <param name="values">格式参数</param>
    protected override void UpdateParameter(List<MetaValue> values)
    {
        // Runs first so imageIcon and the colliders are set before StopDirection rotates the icon.
        SimplexChannel();
        base.UpdateParameter(values);
        MetaValue metaValue = values.Find(v1 => v1.tag == "choice_bricktype");
        if (metaValue != null)
        {
            // int.Parse throws if the value is not a whole number.
            StopDirection(int.Parse(metaValue.value));
        }
    }
    /// <summary>
    /// 方向选择函数
    /// </summary>
    /// <param name="direction">角度</param>
    private void StopDirection(int direction)
    {
        // A value outside 0 to 3 is still stored, but it leaves the icon unchanged and matches no
        // case in the enter handler, so no body gets switched.
        directionNumber = direction;
            switch (direction)
        {
            case 0:
                // Icon Z angles per direction: 0 gives 0, 1 gives 180, 2 gives 90, 3 gives 270
                // degrees.
                imageIcon.localEulerAngles = new Vector3(0, 0, 0);
                break;
            case 1:
                imageIcon.localEulerAngles = new Vector3(0, 0, 180);
                break; 
            case 2:
                imageIcon.localEulerAngles = new Vector3(0, 0, 90);
                break;
            case 3:
                imageIcon.localEulerAngles = new Vector3(0, 0, 270);
                break;
        }
    }

    /// <summary>
    ///当关卡完成启动时
    /// </summary>
    public override void HoldOn()
    {
        base.HoldOn();

    }
    /// <summary>
    /// 当关卡完成停止时
    /// </summary>
    public override void HoldOff()
    {
        base.HoldOff();

    }
  }
