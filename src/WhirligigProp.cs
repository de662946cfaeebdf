/*
 * Builds a rotating wheel of planks around a central point. CreateProp instantiates plankCount
 * copies of the "CentralPoint" prefab under root, spaced around the circle, each with a rope
 * LineRenderer and three colliders wired by SpinningMethod. Update turns each plank around the
 * centre while the item is neither held nor triggered, and redraws the ropes. The SpinningMethod
 * handlers parent bodies landing on top to the plank so they are carried, and move bodies below to
 * layer 13. gameObjectsProp, plankTransform and lineRenderer are parallel lists sharing one index
 * and are always cleared together by ClearProp.
 */
using System.Collections.Generic;
using UnityEngine;

public class WhirligigProp : ReceiverItemBase
{
    private GameObject centralPoint;
    /// <summary>
    /// 存储板旋转预设
    /// </summary>
    private List<GameObject> gameObjectsProp = new List<GameObject>();

    /// <summary>
    /// 存储板旋转对象位置
    /// </summary>
    private List<Transform> plankTransform = new List<Transform>();
    /// <summary>
    /// 存储绳子对象
    /// </summary>
    private List<LineRenderer> lineRenderer = new List<LineRenderer>();

    /// <summary>
    /// Parent under which every plank prefab copy is created.
    /// </summary>
    public Transform root;

    /// <summary>
    /// Layer each body had before being moved to layer 13; entries are removed when the body leaves
    /// the top trigger.
    /// </summary>
    private Dictionary<GameObject, int> originalLayers = new Dictionary<GameObject, int>();

    /// <summary>
    /// Degrees per second; UpdateParameter replaces it with a whole number from "select_speed".
    /// </summary>
    private float whirligigPropSpeed = 30;

    /// <summary>
    /// Number of planks built by CreateProp; Update loops this many times, so the lists must hold
    /// at least this many entries.
    /// </summary>
    private int plankCount = 1;

    /// <summary>
    /// Sign applied to the rotation axis; the default is -1, and "choice_direction" replaces it.
    /// </summary>
    private int whirligigPropDirection = -1;

    /// <summary>
    /// Distance in local units from root to each plank copy, so the default of 2 places each plank
    /// 2 units out before rotation.
    /// </summary>
    private int cordSize = 2;

    /// <summary>
    /// Scale given to each plank at creation; changed only by PlankSize.
    /// </summary>
    private Vector3 plankSize = Vector3.one;
    /// <summary>
    /// 旋转板的碰撞器
    /// </summary>
    private SceneItemCollider[] whirligigCollider;
    /// <summary>
    /// 旋转板的触发器碰撞器
    /// </summary>
    private Collider2D[] whirligigBoxCollider2D;
    /// <summary>
    /// 中心点的位置
    /// </summary>
    [SerializeField]
    private Transform centralPointTransform;
    /// <summary>
    /// A single value shared by every plank: 0 lets the collision-stay handler carry bodies, and 1
    /// blocks that. A change made by one plank therefore affects all of them.
    /// </summary>
    private int triggerNumber;
    private bool isRotate;

    void Update()
    {
        // isHold and isTrigger come from the base class; HoldOn sets isHold true and HoldOff
        // clears it.
        if (!isHold && !isTrigger)
        {
            for (int i = 0; i < plankCount; i++)
            {
                // First orbits the plank's parent around the centre, then spins it by the same
                // angle in the opposite sense, so its world orientation stays the same while it
                // circles. At the default speed of 30, a copy moves 30 degrees per second.
                plankTransform[i].parent.RotateAround(centralPointTransform.position, Vector3.forward * whirligigPropDirection, whirligigPropSpeed * Time.deltaTime);
                plankTransform[i].parent.Rotate(Vector3.back * whirligigPropDirection, whirligigPropSpeed * Time.deltaTime);
                // Rope ends are redrawn every frame so the line follows the moving plank.
                lineRenderer[i].SetPosition(0, centralPointTransform.position);
                lineRenderer[i].SetPosition(1, plankTransform[i].position);
            }
        }
    }

    protected override void Init()
    {
        base.Init();
    }

    /// <summary>
    /// 风车物件每个方块的控制方法
    /// </summary>
    /// <param name="itemCollider">碰撞器控制</param>
    /// <param name="triggerCollider2D">碰撞器2D的触发器</param>
    /// <param name="triggerCollider">实体触发器</param>
    public void SpinningMethod(SceneItemCollider itemCollider, SceneItemCollider triggerCollider2D, SceneItemCollider triggerCollider)
    {
        // The handlers belong to one plank: itemCollider is the plank itself, triggerCollider2D is
        // its child 1 and triggerCollider is its child 2. Only bodies with a Rigidbody2D on the
        // object itself and on layer 8, 11 or 12 are handled.
        triggerCollider2D.SetTriggerEnterEvent((a) =>
        {           //判断是否加上2D刚体组件
            if (a.GetComponent<Rigidbody2D>() != null)
            {
                if (a.layer == 11 || a.layer == 12 || a.layer == 8)
                {
                Vector2 velocity = a.GetComponent<Rigidbody2D>().velocity;
                // 用轴的布尔值判断是否进入对象
                if (velocity.y <= 0.05f && a.transform.position.y > triggerCollider2D.transform.position.y + 0.1f)
                {
                    triggerNumber = 0;
                    itemCollider.IsTigger = false;
                    triggerCollider2D.IsTigger = true;
                    triggerCollider.IsTigger = true;
                    a.transform.SetParent(itemCollider.transform.parent);
                }
                else if (a.transform.position.y < itemCollider.transform.position.y)
                {
                    // Add throws if the body is already recorded, so it must have left the top
                    // trigger, which removes the entry, before it can be recorded again.
                    originalLayers.Add(a, a.layer);
                    a.layer = 13;
                }
                }
            }
        });
        itemCollider.SetCollisonStayEvent((a) =>
        {             //判断是否加上2D刚体组件
            if (a.GetComponent<Rigidbody2D>() != null)
            {
                if (a.layer == 11 || a.layer == 12 || a.layer == 8)
                {
                // 用轴的布尔值判断是否进入对象
                if (triggerNumber == 0 && a.transform.position.y > itemCollider.transform.position.y + 0.1f)
                {
                    itemCollider.IsTigger = false;
                    triggerCollider2D.IsTigger = true;
                    triggerCollider.IsTigger = true;
                    a.transform.SetParent(itemCollider.transform.parent);
                }
                else if (a.transform.position.y < itemCollider.transform.position.y)
                {
                    originalLayers.Add(a, a.layer);
                    a.layer = 13;
                }
                }
            }
        });
        itemCollider.SetCollisonExitEvent((b) =>
        {             //判断是否加上2D刚体组件
            if (b.GetComponent<Rigidbody2D>() != null)
            {

                // Leaving the solid plank detaches the body to the scene root.
                b.transform.SetParent(null);

            }
        });

        triggerCollider2D.SetTriggerExitEvent((b) =>
        {             //判断是否加上2D刚体组件
            if (b.GetComponent<Rigidbody2D>() != null)
            {
                b.transform.SetParent(null);
                if (originalLayers.ContainsKey(b))
                {
                    b.layer = originalLayers[b];

                    originalLayers.Remove(b);
                }
                // A child count of 1 means nothing is riding under the plank's parent, so the
                // plank goes back to being a trigger and triggerNumber is reset.
                if (itemCollider.transform.parent.childCount == 1)
                {
                    itemCollider.IsTigger = true;
                    triggerNumber = 0;
                }
            }
        });

        triggerCollider.SetTriggerEnterEvent((c) =>
        {             //判断是否加上2D刚体组件
            if (c.GetComponent<Rigidbody2D>() != null)
            {
                Vector2 velocity = c.GetComponentInChildren<Rigidbody2D>().velocity;
                // 用轴的布尔值判断是否进入对象
                if (itemCollider.transform.parent.childCount != 1 && velocity.y < 0.05f)
                {
                    triggerNumber = 1;
                    c.transform.SetParent(null);
                    itemCollider.IsTigger = true;
                }
            }
        });
    }

    protected override void UpdateParameter(List<MetaValue> values)
    {

        // Z is forced to -1 before the base update on every parameter change.
        transform.position = new Vector3(transform.position.x, transform.position.y, -1);
        base.UpdateParameter(values);
        MetaValue metaValuePlank = values.Find(v1 => v1.tag == "select_number");
        if (metaValuePlank != null)
        {
            // The wheel is rebuilt whether or not "select_number" is present, so the old copies
            // and lists are always replaced.
            ClearProp();
            plankCount = int.Parse(metaValuePlank.value);
            CreateProp();
        }
        else
        {
            ClearProp();
            CreateProp();
        }
        MetaValue metaValueSpeed = values.Find(v1 => v1.tag == "select_speed");
        if (metaValueSpeed != null)
        {
            // Speed and direction are read each frame by Update, so they take effect without a
            // rebuild.
            whirligigPropSpeed = int.Parse(metaValueSpeed.value);
        }
        MetaValue metaValuedeDirection = values.Find(v1 => v1.tag == "choice_direction");
        if (metaValuedeDirection != null)
        {
            whirligigPropDirection = int.Parse(metaValuedeDirection.value);
        }
       
        MetaValue metaValueSize = values.Find(v1 => v1.tag == "choice_size");
        if (metaValueSize != null)
        {
            // PlankSize only stores the scale; it reaches the planks only through the next
            // rebuild, which "choice_long" triggers here because it is handled after
            // "choice_size".
            PlankSize(int.Parse(metaValueSize.value));
        }
        MetaValue metaValue = values.Find(v1 => v1.tag == "choice_long");
        if (metaValue != null)
        {
            CordSize(int.Parse(metaValue.value));
        }
    }

    /// <summary>
    /// 创建风车物件方法
    /// </summary>
    public void CreateProp()
    {
        // The prefab is loaded again on every build.
        centralPoint = AssetManager.Instance.LoadGameObject("CentralPoint", "CentralPoint");
        for (int i = 0; i < plankCount; i++)
        {
            GameObject prop = Instantiate(centralPoint);
            prop.transform.SetParent(root);
            // Each copy starts cordSize units straight up from root before being rotated into
            // place.
            prop.transform.localPosition = Vector3.up * cordSize;
            // The prefab must carry a LuaUIItem whose item "1" is the plank, with a LineRenderer
            // and at least three children.
            Transform plank = prop.transform.GetComponent<LuaUIItem>().GetItem("1").transform;
            plank.localScale = plankSize;


            plankTransform.Add(plank);
            lineRenderer.Add(plank.GetComponent<LineRenderer>());
            // 360 / plankCount is integer division, so plank i is turned by a multiple of it. With
            // 3 planks the angles are 120, 240 and 360; with 7 the step is 51, so the last plank
            // sits at 357.
            prop.transform.RotateAround(transform.localPosition, Vector3.back, 360 / plankCount * (i + 1));

            SpinningMethod(plank.GetComponent<SceneItemCollider>(), plank.GetChild(1).GetComponent<SceneItemCollider>(), plank.GetChild(2).GetComponent<SceneItemCollider>());
            // Indexing by i assumes the lists were empty when the loop began, as ClearProp leaves
            // them.
            lineRenderer[i].SetPosition(0, centralPointTransform.position);
            lineRenderer[i].SetPosition(1, plankTransform[i].position);
            if (plankCount == 3)
            {
                // For three or four planks, the plank parent's rotation is overwritten with a
                // value derived from the prop's rotation.
                plank.parent.rotation = Quaternion.Euler(0, 0, prop.transform.rotation.z / 2f);
            }
            if (plankCount == 4)
            {
                plank.parent.rotation = Quaternion.Euler(0, 0, -prop.transform.rotation.z);
            }
            gameObjectsProp.Add(prop);
        }
    }
    /// <summary>
    /// 编辑器拖拽到场景中，重写初始化函数
    /// </summary>
    /// <returns></returns>
    public override bool OnDragCreate()
    {
        base.OnDragCreate();
        // The first build uses the default fields: one plank, cord 2, unit scale.
        CreateProp();
        return true;
    }
    /// <summary>
    /// 绳子的长度
    /// </summary>
    /// <param name="size">绳子的长度的序号</param>
    public void CordSize(int size)
    {

        cordSize = size;

        // Changing the cord length always rebuilds the whole wheel so the copies are repositioned.
        ClearProp();
        CreateProp();

    }
    /// <summary>
    /// 风车技能的板块大小
    /// </summary>
    /// <param name="index">板块大小的序号</param>
    public void PlankSize(int index)
    {

        // Every pass makes the same assignment. Index 0 sets unit scale, index 1 sets (2, 1, 1),
        // and any other index keeps the current scale; with plankCount 0 the loop never runs, so
        // the scale does not change.
        for (int i = 0; i < plankCount; i++)
        {
            if (index == 0)
            {
                plankSize = Vector3.one;
            }
            if (index == 1)
            {
                plankSize = new Vector3(2, 1, 1);
            }
        }

    }


    public override void OnCreate()
    {
        base.OnCreate();

    }

    /// <summary>
    /// 创建结束之后，重置时使用
    /// </summary>
    public override void OnCreateEndAll()
    {
        base.OnCreateEndAll();
        // The rope ends are redrawn because the planks may have moved since they were last drawn.
        for (int i = 0; i < gameObjectsProp.Count; i++)
        {
            lineRenderer[i].SetPosition(0, centralPointTransform.position);
            lineRenderer[i].SetPosition(1, plankTransform[i].position);
        }


    }
    /// <summary>
    /// 清除需要重绘的风车技能
    /// </summary>
    public void ClearProp()
    {

        for (int i = 0; i < gameObjectsProp.Count; i++)
        {
            // Destroy removes the objects at the end of the frame, but the lists are emptied
            // immediately so the next CreateProp starts at index 0.
            Destroy(gameObjectsProp[i]);
        }
        gameObjectsProp.Clear();
        lineRenderer.Clear();
        plankTransform.Clear();

    }
    /// <summary>
    ///放置时使用
    /// </summary>
    /// <param name="pos"></param>
    public override void SetPos(Vector2 pos)
    {
        base.SetPos(pos);
        // After moving the item, the ropes are redrawn to the new centre and plank positions.
        for (int i = 0; i < gameObjectsProp.Count; i++)
        {
            lineRenderer[i].SetPosition(0, centralPointTransform.position);            
            lineRenderer[i].SetPosition(1, plankTransform[i].position);
        }        
    }
    /// <summary>
    /// 启动时使用
    /// </summary>
    public override void HoldOn()
    {
        base.HoldOn();
        isHold = true;
        for (int i = 0; i < gameObjectsProp.Count; i++)
        {
            // Each copy must have a child named "Point"; it is reset to the copy's origin when the
            // item is held.
            gameObjectsProp[i].transform.Find("Point").localPosition = Vector3.zero;
        }

        for (int i = 0; i < gameObjectsProp.Count; i++)
        {
            lineRenderer[i].SetPosition(0, centralPointTransform.position);            
            lineRenderer[i].SetPosition(1, plankTransform[i].position);
        }       
    }
    /// <summary>
    /// 重置板块角度方法
    /// </summary>
    /// <param name="pos">所在点位</param>
    public void PlankPos(Vector2 pos)
    {
        // Stores the scene position and then lets the base OnReset act on it.
        mScenePos = pos;
        OnReset();
    }

    /// <summary>
    /// 停止时使用
    /// </summary>
    public override void HoldOff()
    {
        base.HoldOff();
        // Clearing isHold lets Update resume spinning, provided isTrigger is also false.
        isHold = false;

    }
}
