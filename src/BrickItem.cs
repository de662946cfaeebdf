/*
 * Brick tile with three modes chosen by the toggle_bricktype parameter. Basis is solid on the
 * laser layer. Hide bricks grey out as a flood-filled group when the player touches one and light
 * up again once the player leaves the group. Hide2 bricks become solid only when entered while
 * rising. BrickHideGroup is a static registry, shared by all bricks, that stores grid positions
 * per group ID. Placing, moving or destroying a brick also changes its own sprite and the sprite
 * of the same-ID brick below it, so only the top brick of a stack shows the top texture.
 */
using UnityEngine;
using LitJson;
using System.Collections.Generic;
using System;

public enum BrickItemType
{
    Basis,//基础状态
    Hide, //隐藏状态
    Hide2,
}

/// <summary>
/// All state is static, so groups are shared by every brick and last until RemoveGroup. IDs start
/// at 1 and only increase.
/// </summary>
public class BrickHideGroup
{
    static int groupID = 0;
    static Dictionary<int, List<Vector2>> groups = new Dictionary<int, List<Vector2>>();
    static List<int> groupTag = new List<int>();
    public static int GetGroupID()
    {
        groupID++;
        return groupID;
    }

    public static void PutGroup(int id,Vector2 vector)
    {
        if (!groups.ContainsKey(id))
        {
            groups.Add(id, new List<Vector2>());
        }

        // Each position is stored at most once per group.
        if (!groups[id].Contains(vector))
        {
            groups[id].Add(vector);
        }
    }

    /// <summary>
    /// Returns the stored list itself rather than a copy, or a new empty list when the ID is
    /// unknown.
    /// </summary>
    public static List<Vector2> GetGroup(int id)
    {
        List<Vector2> vector2s = new List<Vector2>();
        if (groups.ContainsKey(id))
        {
            vector2s = groups[id];
        }
        return vector2s;

    }

    public static void RemoveGroup(int id)
    {
        if (groups.ContainsKey(id))
        {
            groups.Remove(id);
        }

    }
}




public class BrickItem : SceneItemBase
{
    public Sprite textrueDefault;
    public Sprite textrueTop;
    public SpriteRenderer m_spriteRender;
    private BrickItemType brickItemType;
    /// <summary>
    /// Setting the mode applies its layer and colour at once; the Hide case relies on HideBrick to
    /// grey the sprite.
    /// </summary>
    public BrickItemType BrickItemType
    {
        get { return brickItemType; }
        set
        {
            brickItemType = value;
            switch (value)
            {
                case BrickItemType.Basis:
                    gameObject.layer = LayerMask.NameToLayer("laser");
                    m_spriteRender.color = Color.white;
                    isHideState = false;
                    break;
                case BrickItemType.Hide:
                    gameObject.layer = LayerMask.NameToLayer("Default");
                    HideBrick();
                    break;
                case BrickItemType.Hide2:
                    // Half-transparent white marks a Hide2 brick.
                    m_spriteRender.color = Color.white;
                    gameObject.layer = LayerMask.NameToLayer("Default");
                    m_spriteRender.color = new Color(1, 1, 1, 0.5f);
                    break;
            }
        }
    }
    /// <summary>
    /// -1 means no group yet. The first touch allocates one, and neighbours reached by the flood
    /// fill are stamped with the same tag.
    /// </summary>
    private int hideTag = -1;
   
    /// <summary>
    /// Positions recorded during this brick's flood fill; CheckNearHideLegal skips neighbours found
    /// here.
    /// </summary>
    private List<Vector2> cacheHidePos = new List<Vector2>();
    public BoxCollider2D boxCollider;
    public bool isHideState = false;
    private string spriteType = "0";
    private string spriteTypeTag = "spriteType";
    ColliderEvent colliderEvent;
    void Start()
    {
        colliderEvent = GetComponent<ColliderEvent>();
        colliderEvent.onTriggerEnterEvent = PlayerEnter;
        colliderEvent.onTriggerExitEvent = PlayerExit;

        // When the player dies, Hide bricks light up again; OnDestroy removes this listener.
        BerryEventSystem.GetBerryEvent("playerDeadEvent").AddListener(ActiveBrick);
    }

    void Update()
    {

    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        BerryEventSystem.GetBerryEvent("playerDeadEvent").RemoveListener(ActiveBrick);
    }

    public override void HoldOn()
    {
        base.HoldOn();
        m_spriteRender.color = Color.white;
        // HideBrick acts only in Hide mode, so a Hide brick starts greyed here. A Hide2 brick is
        // then shown half transparent as a trigger.
        HideBrick();
        if (this.BrickItemType == BrickItemType.Hide2)
        {
            boxCollider.isTrigger = true;
            m_spriteRender.enabled = true;
            m_spriteRender.color = new Color(1, 1, 1, 0.5f);
        }
    }

    public override void HoldOff()
    {
        base.HoldOff();

        // Hide bricks light up first, then the collider is set. Hide and Hide2 become triggers and
        // Basis is solid; Hide2 also becomes invisible on the Default layer.
        ActiveBrick();
        if (this.BrickItemType == BrickItemType.Hide)
        {
            boxCollider.isTrigger = true;
        }
        else if (this.BrickItemType == BrickItemType.Hide2)
        {
            boxCollider.isTrigger = true;
            m_spriteRender.enabled = false;
            m_spriteRender.color = Color.white;
            gameObject.layer = LayerMask.NameToLayer("Default");
        }
        else
        {
            boxCollider.isTrigger = false;
        }
    }
    private void PlayerEnter(GameObject player)
    {
        if (this.BrickItemType == BrickItemType.Hide)//碰到隐身砖块后
        {
            // Flood-fills from this cell to grey every connected same-ID Hide brick.
            SearchNearHidenBrick(mScenePos);
            HideBrick();
        }
        if (this.BrickItemType == BrickItemType.Hide2)
        {
            if (CameraController.Instacne.character == null)
            {
                return;
            }
            if (player.tag != "Player")
            {
                return;
            }

            Vector2 velocity = CharacterManager.Instance.currentPlayer.mHContoller.Velocity;
            // Turns solid when the player enters with positive y velocity greater than x. For
            // example, (1, 3) turns it solid and (3, 1) stays a trigger. Once the sprite is
            // visible, any later entry keeps it solid.
            if ((velocity.y>0&& velocity.y>velocity.x)|| m_spriteRender.enabled)
            {
                boxCollider.isTrigger = false;
                m_spriteRender.enabled = true;
                gameObject.layer = LayerMask.NameToLayer("laser");
                Debug.Log("来了");
            }
            else
            {
                boxCollider.isTrigger = true;
            }
        }

    }
    private void PlayerExit(GameObject player)
    {
        if (this.BrickItemType == BrickItemType.Hide)//角色离开
        {
            Debug.Log("离开");
            if (CameraController.Instacne.character == null)
            {
                return;
            }
            // Rounds the player's position to the nearest cell to check whether they still stand
            // in a brick of this ID.
            Vector2 position = CameraController.Instacne.character.transform.position;
            SceneItemBase nearSceneItemBase = EditMesh.Instance.GetSceneItemOne(new Vector2(Mathf.Round(position.x), Mathf.Round(position.y)));

            // If that cell holds no brick of this ID, every position in the group lights up again
            // and the group is removed from the registry.
            if (nearSceneItemBase == null || nearSceneItemBase.ID != ID)
            {
                List<Vector2> vector2s = BrickHideGroup.GetGroup(hideTag);
                for (int i = 0; i < vector2s.Count; i++)
                {
                    (EditMesh.Instance.GetSceneItemOne(vector2s[i]) as BrickItem).ActiveBrick();
                }

                BrickHideGroup.RemoveGroup(hideTag);
            }
        }
        // A Hide2 brick that has not been revealed goes back to being a trigger when the player
        // leaves.
        if (brickItemType == BrickItemType.Hide2 && !m_spriteRender.enabled)
        {
            boxCollider.isTrigger = true;
        }
    }
    /// <summary>
    /// The flood fill runs entirely on the touched brick. Each call adds a cell to the group and
    /// checks that cell's four neighbours, then greys the same-ID Hide bricks not yet hidden and
    /// recurses from them. A greyed brick fails the check on the next visit, which ends the
    /// recursion.
    /// </summary>
    private void SearchNearHidenBrick(Vector2 position)
    {
        if (hideTag == -1)
        {
            hideTag = BrickHideGroup.GetGroupID();
        }

        BrickHideGroup.PutGroup(hideTag, position);

        List<SceneItemBase> cacheNear = new List<SceneItemBase>();
        cacheHidePos.Add(mScenePos);

        if (!isHideState)
        {
            SceneItemBase up = EditMesh.Instance.GetSceneItemOne(position + Vector2.up);
            SceneItemBase right = EditMesh.Instance.GetSceneItemOne(position + Vector2.right);
            SceneItemBase down = EditMesh.Instance.GetSceneItemOne(position + Vector2.down);
            SceneItemBase left = EditMesh.Instance.GetSceneItemOne(position + Vector2.left);
            cacheNear.Add(up);
            cacheNear.Add(right);
            cacheNear.Add(down);
            cacheNear.Add(left);

            List<SceneItemBase> legalBrick = CheckNearHideLegal(cacheNear);

            for (int i = 0; i < legalBrick.Count; i++)
            {
                SearchNearHidenBrick(legalBrick[i].mScenePos);
            }
        }
    }

    /// <summary>
    /// Keeps only same-ID neighbours and stamps each with this group's tag, then greys and returns
    /// just the Hide bricks that are not yet hidden.
    /// </summary>
    private List<SceneItemBase> CheckNearHideLegal(List<SceneItemBase> cacheNear)
    {
        List<SceneItemBase> cacheHideBrick = new List<SceneItemBase>();
        for (int i = 0; i < cacheNear.Count; i++)
        {
            if (cacheNear[i] != null && !cacheHidePos.Contains(cacheNear[i].mScenePos) && cacheNear[i].ID == ID)
            {
                BrickItem brickItem = cacheNear[i] as BrickItem;
                brickItem.hideTag = hideTag;
                if (brickItem.BrickItemType == BrickItemType.Hide && !brickItem.isHideState)
                {
                    brickItem.HideBrick();
                    cacheHideBrick.Add(brickItem);
                }
            }
        }


        return cacheHideBrick;
    }
    /// <summary>
    /// 隐藏砖块
    /// </summary>
    private void HideBrick()
    {
        if (this.BrickItemType == BrickItemType.Hide)
        {
            Debug.Log("======");
            // Dims the sprite to grey (104/255 per channel) instead of disabling the renderer.
            m_spriteRender.color = new Color(104 / 255f, 104 / 255f, 104 / 255f);
            isHideState = true;
        }
    }

    /// <summary>
    /// 显示砖块
    /// </summary>
    private void ActiveBrick()
    {
        // Only Hide bricks change; in other modes, the death event and relight calls do nothing.
        if (this.BrickItemType == BrickItemType.Hide)
        {
            m_spriteRender.color = Color.white;
            isHideState = false;
        }
    }
    protected override void UpdateParameter(List<MetaValue> values)
    {
        base.UpdateParameter(values);
        MetaValue bricktypeValue = values.Find(v1 => v1.tag == "toggle_bricktype");

        if (bricktypeValue != null)
        {
            // "1" selects Basis, "2" selects Hide, and any other string selects Hide2.
            BrickItemType = bricktypeValue.value == "1" ? BrickItemType.Basis : (bricktypeValue.value == "2" ? BrickItemType.Hide : BrickItemType.Hide2);
        }

    }

    /// <summary>
    /// The base move runs before OnLeavelMesh. The sprite then becomes textrueDefault if a same-ID
    /// brick sits above and textrueTop otherwise, and a same-ID brick below gets textrueDefault.
    /// </summary>
    public override void SetPos(Vector2 pos, bool isreset = false)
    {
        base.SetPos(pos, isreset);
        OnLeavelMesh(mScenePos);
        SceneItemBase top = EditMesh.Instance.GetSceneItemOne(pos + Vector2.up);
        SceneItemBase down = EditMesh.Instance.GetSceneItemOne(pos + Vector2.down);


        if (top != null && top.ID == ID)
        {
            m_spriteRender.sprite = textrueDefault;
        }
        else
        {
            m_spriteRender.sprite = textrueTop;
        }

        if (down != null && down.ID == ID)
        {
            (down as BrickItem).m_spriteRender.sprite = textrueDefault;
        }
    }

    /// <summary>
    /// The brick below the old cell is updated before the move, then textures are chosen for the
    /// new cell. For example, a brick with another of its kind above it gets textrueDefault, while
    /// the top of a stack gets textrueTop.
    /// </summary>
    public override void SetPos(Vector2 pos)
    {
        OnLeavelMesh(mScenePos);
        base.SetPos(pos);
        SceneItemBase top = EditMesh.Instance.GetSceneItemOne(pos + Vector2.up);
        SceneItemBase down = EditMesh.Instance.GetSceneItemOne(pos + Vector2.down);
        if (top != null && top.ID == ID)
        {
            m_spriteRender.sprite = textrueDefault;
        }
        else
        {
            m_spriteRender.sprite = textrueTop;
        }

        if (down != null && down.ID == ID)
        {
            (down as BrickItem).m_spriteRender.sprite = textrueDefault;
        }
    }
    /// <summary>
    /// "1" maps to textrueDefault and every other string maps to textrueTop.
    /// </summary>
    private Sprite GetSpriteById(string spriteType)
    {
        switch (spriteType)
        {
            case "1":
                return textrueDefault;
            default:
                return textrueTop;
        }
    }

    private void SetSpriteById(string Type)
    {
        this.m_spriteRender.sprite = GetSpriteById(Type);
    }
    /// <summary>
    /// After removal, the same-ID brick below becomes the top of its stack and takes the top
    /// texture.
    /// </summary>
    public override void DestroyItem()
    {
        base.DestroyItem();
        SceneItemBase down = EditMesh.Instance.GetSceneItemOne(mScenePos + Vector2.down);
        if (down != null && down.ID == ID)
        {
            (down as BrickItem).SetSpriteById("0");
        }
    }
    /// <summary>
    /// Outside edit status, the same-ID brick under the vacated cell gets the top texture; in edit
    /// status it is left unchanged.
    /// </summary>
    private void OnLeavelMesh(Vector2 lastPos)
    {
        SceneItemBase down = EditMesh.Instance.GetSceneItemOne(lastPos + Vector2.down);
        if (down != null && SceneEditController.status != EditStatus.Edit && down.ID == ID)
        {
            (down as BrickItem).SetSpriteById("0");
        }
    }
}
