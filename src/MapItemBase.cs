/*
 * Two auto-tiling brick types, one desert and one grass, choose their sprite from which of the
 * four neighbouring grid cells hold an item with the same ID. Each brick caches randomly chosen
 * sprite variants in Init. PropsTraverse then sorts its up/down/left/right pattern into isolated,
 * horizontal, column or surface cases. Surface and column bricks pick their shade or piece from
 * the colour and vertical type fields of the brick above, so a change must be followed by
 * recomputing neighbours top-down. Placing, moving, changing and destroying a brick all refresh a
 * 7×7 window of cells through UpdateBrick.
 */
using UnityEngine;
using System;

/// <summary>
/// Desert variant. Its tiling methods match GrassPieceArithmetic line for line, but it uses the
/// Desert resource lookups and smaller random variant ranges.
/// </summary>
public class DesertBrickArithmentic : SceneItemBase
{
    /// <summary>
    /// Public, but Init overwrites it with this object's own SpriteRenderer. Every sprite choice
    /// below writes to it.
    /// </summary>
    public SpriteRenderer spriteRenderer;
    private Sprite spriteHorizontal;
    private Sprite spriteInit;
    private Sprite spriteInitDarkColor;
    private Sprite spriteInitMaxDarkColor;
    private Sprite spriteHeadStump;
    private Sprite spriteHeadStumpDarkColor;
    private Sprite spriteHeadMaxDarkColor;
    private Sprite spriteMiddleStump;
    private Sprite spriteDownmostStump;
    /// <summary>
    /// Holds the last sprite returned by GrassPieceSprite or VerticalGrassPieceSprite. A number
    /// those methods do not handle makes them return this cached value unchanged.
    /// </summary>
    private Sprite sprite;
    /// <summary>
    /// Written by Judged on every call: 1 when the neighbour is not a same-ID item, 2 when it is.
    /// </summary>
    private int numberBrick;

    //一般参数选项
    public enum GrassPieceColorType
    {
        /// <summary>
        /// Declaration order matters, because VerticalGrassPieceAltitudeVariation adds 1 to a value
        /// to step it darker: Init=0, DarkColor=1, MaxDarkColor=2, None=3.
        /// </summary>
        Init,       //下蓝砖
        DarkColor,    //第一张暗海蓝蓝砖图;
        MaxDarkColor, //第二张暗海蓝蓝砖图;
        None,       //被销毁
    }
    /// <summary>
    /// This brick's shade step, read by the brick below it when that brick picks its own shade or
    /// head piece.
    /// </summary>
    public GrassPieceColorType grassPieceColorType;       //此蓝砖颜色

    /// <summary>
    /// None marks a flat brick. The other values mark a brick's place in a vertical column and are
    /// read by the bricks directly above and below.
    /// </summary>
    public enum VerticalGrassPieceType
    {
        None,
        HeadStump,  //头部蓝砖
        MiddleStump,//中部蓝砖
        DownmostStump,//底部蓝砖图片
    }
    /// <summary>
    /// GrassPieceAltitudeVariation also sets this to DownmostStump on a flat-looking brick under a
    /// column. The brick above then reads that mark to draw itself as the bottom piece.
    /// </summary>
    public VerticalGrassPieceType verticalGrassPieceColorType;  //此蓝砖类型

    private bool isUpdate = false;

    private void Update()
    {
        if (isUpdate)
        { 
            PropsTraverse();
            isUpdate = false;
        }
    }

    protected override void Init()
    {
        base.Init();

        // Init reassigns the renderer, so the sprite choices below always target this object's
        // renderer.
        spriteRenderer = base.transform.GetComponent<SpriteRenderer>();
        //变量存储
        spriteHorizontal = BrickResources.DesertHorizontalBrickResources(UnityEngine.Random.Range(1, 3));
        // Random.Range with int arguments excludes the maximum. So each brick keeps one variant:
        // 1–2 plain, 3–4 dark, 5–6 max-dark, and 2–3 for middle stumps.
        spriteInit = BrickResources.DesertInitBrickResources(UnityEngine.Random.Range(1, 3));
        spriteInitDarkColor = BrickResources.DesertInitBrickResources(UnityEngine.Random.Range(3, 5));
        spriteInitMaxDarkColor = BrickResources.DesertInitBrickResources(UnityEngine.Random.Range(5, 7));
        spriteHeadStump = BrickResources.DesertVerticalBrickResources(1);
        spriteHeadStumpDarkColor = BrickResources.DesertVerticalBrickResources(2);
        spriteHeadMaxDarkColor = BrickResources.DesertVerticalBrickResources(3);
        spriteMiddleStump = BrickResources.DesertVerticalBrickResources(UnityEngine.Random.Range(2, 4));
        spriteDownmostStump = BrickResources.DesertVerticalBrickResources(2);

        //设定地砖图层
        PropHierarchy();

        // The 7×7 window contains this brick's own cell (i=2, j=2 gives offset 0,0), so this call
        // also assigns its first sprite.
        UpdateBrick(base.mScenePos);
    }

    #region 销毁
    /// <summary>
    /// Neighbours are re-tiled after base.DestroyItem. OnChanged then repeats the refresh and
    /// schedules a deferred pass.
    /// </summary>
    public override void DestroyItem()
    {
        base.DestroyItem();

        UpdateBrick(base.mScenePos);

        OnChanged();
    }
    #endregion

    #region 设置世界坐标
    public override void SetPos(Vector2 pos)
    {
        // Only a real move changes tiling state. mScenePos is set first so that sorting, tiling
        // and the neighbourhood pass all read the new cell. base.SetPos runs either way.
        if (base.mScenePos != pos)
        {
            base.mScenePos = pos;
            PropHierarchy();
            PropsTraverse();
            UpdateBrick(pos);
        }
        base.SetPos(pos);
    }
    #endregion

    #region 更新砖块
    /// <summary>
    /// Re-tiles every same-ID brick in a 7×7 window. Columns run from x-2 to x+4 and rows from y+2
    /// down to y-4; for pos (10,5), that covers x 8..14 and y 7..1.
    /// </summary>
    public void UpdateBrick(Vector2 pos)
    {
        float centerX = pos.x;
        float centerY = pos.y;

        for(int i = 0;i < 7; i++)
        {
            // j walks each column from top to bottom, so every brick is recomputed after the one
            // above it and reads that brick's fresh colour and vertical type.
            for(int j = 0; j < 7; j ++)
            {
                SceneItemBase obj = EditMesh.Instance.GetSceneItemOne(new Vector2(centerX - 2 + i, centerY + 2 - j));

                // The cast assumes every item with this ID is a DesertBrickArithmentic.
                if (obj != null && obj.ID == base.ID)
                {
                    (obj as DesertBrickArithmentic).PropsTraverse();
                }
            }
        }
    }

    #endregion

    #region 变化
    public override void OnChanged()
    {
        base.OnChanged();
        
        // The brick refreshes itself first, so the neighbourhood pass below reads its updated
        // type.
        PropHierarchy();

        PropsTraverse();

        UpdateBrick(base.mScenePos);

        // A second neighbourhood pass runs from a coroutine built by HTimer.FrameNext. It
        // recomputes bricks against the states set in the first pass.
        StartCoroutine(HTimer.FrameNext(() => { UpdateBrick(base.mScenePos); }));
    }
    #endregion

    #region 自动铺砖算法

    public void PropsTraverse()
    {
        // Each digit is 1 for no same-ID neighbour and 2 for one, in up, down, left, right order.
        // The sixteen branches cover every combination, so exactly one of them runs, and each test
        // queries the grid up to four times.
        if (TrueOrFalse(1, 1, 1, 1))
        {
            // Isolated brick: plain sprite, colour Init, vertical None.
            spriteRenderer.sprite = GrassPieceSprite(0);
        }
        else if (TrueOrFalse(2, 2, 2, 2))
        {
            GrassPieceAltitudeVariation();
        }
        else if (TrueOrFalse(1, 1, 1, 2))
        {
            // Neighbours only to the side (this case and the 1,1,2,1 and 1,1,2,2 cases):
            // horizontal sprite, reset to Init and None.
            spriteRenderer.sprite = spriteHorizontal;
            grassPieceColorType = GrassPieceColorType.Init;
            verticalGrassPieceColorType = VerticalGrassPieceType.None;
        }
        else if (TrueOrFalse(1, 1, 2, 1))
        {
            spriteRenderer.sprite = spriteHorizontal;
            grassPieceColorType = GrassPieceColorType.Init;
            verticalGrassPieceColorType = VerticalGrassPieceType.None;
        }
        else if (TrueOrFalse(2, 1, 1, 1))
        {
            // Only the brick above matches, so the outcome depends on that brick's vertical type.
            GrassPieceORVerticalGrassPiece(Vector2.up);
        }
        else if (TrueOrFalse(1, 2, 1, 1))
        {
            GrassPieceORVerticalGrassPiece(Vector2.down);
        }
        else if (TrueOrFalse(2, 2, 1, 1))
        {
            // A column segment with same-ID bricks above and below and none beside.
            VerticalGrassPieceAltitudeVariation();
        }
        else if (TrueOrFalse(1, 1, 2, 2))
        {
            spriteRenderer.sprite = spriteHorizontal;
            grassPieceColorType = GrassPieceColorType.Init;
            verticalGrassPieceColorType = VerticalGrassPieceType.None;
        }
        else if (TrueOrFalse(1, 2, 1, 2))
        {
            // The remaining mixed patterns, such as 1,2,1,2 here, are treated as surface bricks
            // shaded by the brick above.
            GrassPieceAltitudeVariation();
        }
        else if (TrueOrFalse(1, 2, 2, 1))
        {
            GrassPieceAltitudeVariation();
        }
        else if (TrueOrFalse(2, 1, 2, 1))
        {
            GrassPieceAltitudeVariation();
        }
        else if (TrueOrFalse(2, 1, 1, 2))
        {
            GrassPieceAltitudeVariation();
        }
        else if (TrueOrFalse(1, 2, 2, 2))
        {
            GrassPieceAltitudeVariation();
        }
        else if (TrueOrFalse(2, 1, 2, 2))
        {
            GrassPieceAltitudeVariation();
        }
        else if (TrueOrFalse(2, 2, 1, 2))
        {
            GrassPieceAltitudeVariation();
        }
        else if (TrueOrFalse(2, 2, 2, 1))
        {
            GrassPieceAltitudeVariation();
        }
    }
    #endregion

    #region 草砖
    //如果上方是垂直草砖
    public void GrassPieceORVerticalGrassPiece(Vector2 vector)
    {
        // PropsTraverse calls this only when the cell at vector holds a same-ID item, so the
        // lookup finds something there.
        VerticalGrassPieceType type = EditMesh.Instance.GetSceneItemOne(mScenePos + vector)
            .GetComponent<DesertBrickArithmentic>().verticalGrassPieceColorType;

        if (type != VerticalGrassPieceType.None)
        {
            // The brick below closes a column, so this brick shows the plain sprite as a flat
            // piece.
            if (type == VerticalGrassPieceType.DownmostStump && vector == Vector2.down)
            {
                spriteRenderer.sprite = spriteInit;
                grassPieceColorType = GrassPieceColorType.Init;
                verticalGrassPieceColorType = VerticalGrassPieceType.None;
            }
            else if (vector == Vector2.up)
            {
                // A column above and nothing below: shows the bottom sprite, with the type set to
                // MiddleStump by VerticalGrassPieceSprite(2).
                spriteRenderer.sprite = VerticalGrassPieceSprite(2);
            }
            else
            {
                // The brick below is a head or middle stump, so this brick is handled as a column
                // segment.
                VerticalGrassPieceAltitudeVariation();
            }
        }
        else
        {
            // The neighbour is flat, so the shade comes from the brick above.
            GrassPieceAltitudeVariation();
        }
    }
    #endregion

    #region 垂直草砖
    //垂直草砖高度变化
    public void VerticalGrassPieceAltitudeVariation()
    {
        // If the cell above holds a different item, the first block leaves this brick's sprite and
        // type as they were.
        if (EditMesh.Instance.GetSceneItemOne(mScenePos + Vector2.up) != null)
        {
            SceneItemBase vector2SceneItemBase = EditMesh.Instance.GetSceneItemOne(mScenePos + Vector2.up);

            if (vector2SceneItemBase.ID == base.ID)
            {
                DesertBrickArithmentic vector2Brick = vector2SceneItemBase.GetComponent<DesertBrickArithmentic>();

                VerticalGrassPieceType vector2VerticalGrassPieceType = vector2Brick.verticalGrassPieceColorType;
                GrassPieceColorType vector2GrassPieceType = vector2Brick.grassPieceColorType;

                switch (vector2VerticalGrassPieceType)
                {
                    case VerticalGrassPieceType.None:
                        // Steps the colour of the brick above by one. Above Init (0) becomes 1 =
                        // DarkColor and picks the dark head. Above DarkColor becomes MaxDarkColor
                        // and picks the max-dark head. Above MaxDarkColor becomes None, matches no
                        // case, and leaves this brick unchanged.
                        switch (vector2GrassPieceType + 1)
                        {
                            case GrassPieceColorType.Init:
                                spriteRenderer.sprite = spriteHeadStump;
                                verticalGrassPieceColorType = VerticalGrassPieceType.HeadStump;
                                break;
                            case GrassPieceColorType.DarkColor:
                                spriteRenderer.sprite = spriteHeadStumpDarkColor;
                                verticalGrassPieceColorType = VerticalGrassPieceType.HeadStump;
                                break;
                            case GrassPieceColorType.MaxDarkColor:
                                spriteRenderer.sprite = spriteHeadMaxDarkColor;
                                verticalGrassPieceColorType = VerticalGrassPieceType.HeadStump;
                                break;
                        }
                        break;
                    case VerticalGrassPieceType.HeadStump:
                        // Any stump above makes this brick a middle piece.
                        spriteRenderer.sprite = VerticalGrassPieceSprite(1);
                        break;
                    case VerticalGrassPieceType.MiddleStump:
                        spriteRenderer.sprite = VerticalGrassPieceSprite(1);
                        break;
                    case VerticalGrassPieceType.DownmostStump:
                        spriteRenderer.sprite = VerticalGrassPieceSprite(1);
                        break;
                }
            }
            // Checked only when something sits above. A same-ID brick below marked DownmostStump
            // switches this brick to the bottom sprite but keeps the vertical type chosen above.
            if (EditMesh.Instance.GetSceneItemOne(mScenePos + Vector2.down) != null)
            {
                SceneItemBase vector2MinusSceneItemBase = EditMesh.Instance.GetSceneItemOne(mScenePos + Vector2.down);
                if (vector2MinusSceneItemBase.ID == base.ID)
                {
                    if (vector2MinusSceneItemBase.GetComponent<DesertBrickArithmentic>().verticalGrassPieceColorType == VerticalGrassPieceType.DownmostStump)
                    {
                        spriteRenderer.sprite = spriteDownmostStump;
                    }
                }
            }
        }
        else
        {
            // Nothing above, so this brick is the head of its column.
            spriteRenderer.sprite = spriteHeadStump;
            verticalGrassPieceColorType = VerticalGrassPieceType.HeadStump;
        }
    }
    //设定垂直草砖对应哪张图;
    public Sprite VerticalGrassPieceSprite(int number)
    {
        // 1 gives the middle sprite and 2 the bottom sprite. Both record MiddleStump, so the brick
        // below treats this brick as a stump.
        switch (number)
        {
            case 1:
                sprite = spriteMiddleStump;
                verticalGrassPieceColorType = VerticalGrassPieceType.MiddleStump;
                break;
            case 2:
                sprite = spriteDownmostStump;
                verticalGrassPieceColorType = VerticalGrassPieceType.MiddleStump;
                break;
        }
        return sprite;
    }
    #endregion

    #region 草砖
    //草砖高度变化
    public void GrassPieceAltitudeVariation()
    {
        if (EditMesh.Instance.GetSceneItemOne(mScenePos + Vector2.up) != null)
        {
            // The shade deepens down a stack. The top brick is plain Init, the next takes the dark
            // sprite (DarkColor), and each brick under a DarkColor brick takes the max-dark
            // sprite, which GrassPieceSprite(2) also records as DarkColor, so the max-dark sprite
            // repeats below.
            SceneItemBase vector2SceneItemBase = EditMesh.Instance.GetSceneItemOne(mScenePos + Vector2.up);

            if (vector2SceneItemBase.ID == base.ID)
            {
                DesertBrickArithmentic vector2Brick = vector2SceneItemBase.GetComponent<DesertBrickArithmentic>();

                GrassPieceColorType vector2GrassPieceType = vector2Brick.grassPieceColorType;
                VerticalGrassPieceType vector2VerticalGrassPieceType = vector2Brick.verticalGrassPieceColorType;

                if (vector2VerticalGrassPieceType == VerticalGrassPieceType.None ||
                    vector2VerticalGrassPieceType == VerticalGrassPieceType.DownmostStump)
                {
                    // A colour of None above matches no case and leaves the sprite unchanged.
                    switch (vector2GrassPieceType)
                    {
                        case GrassPieceColorType.Init:
                            spriteRenderer.sprite = GrassPieceSprite(1);
                            break;
                        case GrassPieceColorType.DarkColor:
                            spriteRenderer.sprite = GrassPieceSprite(2);
                            break;
                        case GrassPieceColorType.MaxDarkColor:
                            spriteRenderer.sprite = GrassPieceSprite(2);
                            break;
                    }
                }
                else
                {
                    // Head or middle stump above: this brick closes the column. It shows the plain
                    // sprite but is marked DownmostStump, which the brick above reads to draw
                    // itself as the bottom piece.
                    spriteRenderer.sprite = spriteInit;
                    grassPieceColorType = GrassPieceColorType.Init;
                    verticalGrassPieceColorType = VerticalGrassPieceType.DownmostStump;
                }
            }
            else
            {
                // A different item above: top surface, plain sprite.
                spriteRenderer.sprite = GrassPieceSprite(0);
            }
        }
        else
        {
            spriteRenderer.sprite = GrassPieceSprite(0);
        }
    }
    //设定草砖对应哪张图片;
    public Sprite GrassPieceSprite(int number)
    {
        // 0 plain/Init, 1 dark/DarkColor, 2 max-dark/DarkColor. Each case resets the vertical type
        // to None.
        switch (number)
        {
            case 0:
                sprite = spriteInit;
                grassPieceColorType = GrassPieceColorType.Init;
                verticalGrassPieceColorType = VerticalGrassPieceType.None;
                break;
            case 1:
                sprite = spriteInitDarkColor;
                grassPieceColorType = GrassPieceColorType.DarkColor;
                verticalGrassPieceColorType = VerticalGrassPieceType.None;
                break;
            case 2:
                sprite = spriteInitMaxDarkColor;
                grassPieceColorType = GrassPieceColorType.DarkColor;
                verticalGrassPieceColorType = VerticalGrassPieceType.None;
                break;
        }
        return sprite;
    }
    //返回判断数(四周与该蓝砖相同的变形有多少个,包括自己);
    public int Judged(Vector2 vector)
    {
        // Returns 1 for an empty cell or one holding a different item, and 2 for a same-ID item.
        // It never returns a neighbour count.
        SceneItemBase vectorSceneItemBase = EditMesh.Instance.GetSceneItemOne(mScenePos + vector);
        if (vectorSceneItemBase == null || vectorSceneItemBase.ID != base.ID)
        {
            numberBrick = 1;
        }
        else if (vectorSceneItemBase != null && vectorSceneItemBase.ID == base.ID)
        {
            numberBrick = 2;
        }
        return numberBrick;
    }
    public bool TrueOrFalse(int up, int down, int left, int right)
    {
        // Stops at the first direction that does not match, so a failed test costs fewer grid
        // lookups.
        return Judged(Vector2.up) == up && Judged(Vector2.down) == down && Judged(Vector2.left) == left && Judged(Vector2.right) == right;
    }
    #endregion

    #region 设定图层
    public void PropHierarchy()
    {
        // Sorting order is -x + y - 200. Bricks higher up and further left get larger values and
        // draw in front; for example, (3,5) gives -198.
        float x = -mScenePos.x;
        float y = mScenePos.y;
        float order = x + y - 200f;

        if (spriteRenderer != null)
        {
            // A whole-number position formats as an integer string. A fractional one, such as
            // "-200.5", makes int.Parse throw FormatException.
            spriteRenderer.sortingOrder = int.Parse(order.ToString());
        }
    }
    #endregion
}

/// <summary>
/// Grass variant with the same tiling rules as DesertBrickArithmentic. It uses the non-desert
/// resource lookups and wider random ranges, and Init falls back to a head stump.
/// </summary>
public class GrassPieceArithmetic : SceneItemBase
{
    /// <summary>
    /// Order is relied on as in the desert enum: adding 1 steps a colour darker.
    /// </summary>
    public enum GrassPieceColorType
    {
        Init,       //下蓝砖
        DarkColor,    //第一张暗海蓝蓝砖图;
        MaxDarkColor, //第二张暗海蓝蓝砖图;
        None,       //被销毁
    }
    public enum VerticalGrassPieceType
    {
        None,
        HeadStump,  //头部蓝砖
        MiddleStump,//中部蓝砖
        DownmostStump,//底部蓝砖图片
    }

    public SpriteRenderer spriteRenderer;
    private Sprite spriteHorizontal;
    private Sprite spriteInit;
    private Sprite spriteInitDarkColor;
    private Sprite spriteInitMaxDarkColor;
    private Sprite spriteHeadStump;
    private Sprite spriteHeadStumpDarkColor;
    private Sprite spriteHeadMaxDarkColor;
    private Sprite spriteMiddleStump;
    private Sprite spriteDownmostStump;
    private Sprite sprite;
    private int numberBrick;
    public GrassPieceColorType grassPieceColorType;        //此蓝砖颜色
    public VerticalGrassPieceType verticalGrassPieceColorType;     //此蓝砖类型

    private bool isUpdate = false;

    private void Update()
    {
        if (isUpdate)
        { 
            PropsTraverse();
            isUpdate = false;
        }
    }

    protected override void Init()
    {
        base.Init();

        spriteRenderer = base.transform.GetComponent<SpriteRenderer>();
        //变量存储
        spriteHorizontal = BrickResources.HorizontalBrickResources(UnityEngine.Random.Range(1, 5));
        // The upper bounds are exclusive: 1–4 plain, 5–8 dark, 9–12 max-dark, 4–7 middle stumps,
        // with fixed indices for heads and the bottom piece.
        spriteInit = BrickResources.InitBrickResources(UnityEngine.Random.Range(1, 5));
        spriteInitDarkColor = BrickResources.InitBrickResources(UnityEngine.Random.Range(5, 9));
        spriteInitMaxDarkColor = BrickResources.InitBrickResources(UnityEngine.Random.Range(9, 13));
        spriteHeadStump = BrickResources.VerticalBrickResources(1);
        spriteHeadStumpDarkColor = BrickResources.VerticalBrickResources(2);
        spriteHeadMaxDarkColor = BrickResources.VerticalBrickResources(3);
        spriteMiddleStump = BrickResources.VerticalBrickResources(UnityEngine.Random.Range(4, 8));
        spriteDownmostStump = BrickResources.VerticalBrickResources(8);
        //设定地砖图层
        PropHierarchy();
        // Includes this brick's own cell, so its first sprite is normally assigned here.
        UpdateBrick(base.mScenePos);

        // If the tiling pass left no sprite, the brick shows as a column head so it is not
        // invisible.
        if (spriteRenderer.sprite == null)
        {
            spriteRenderer.sprite = spriteHeadStump;
            verticalGrassPieceColorType = VerticalGrassPieceType.HeadStump;
        }
    }

    #region 销毁
    public override void DestroyItem()
    {
        base.DestroyItem();

        // Same order as the desert variant: re-tile after removal, then run OnChanged's immediate
        // and deferred passes.
        UpdateBrick(base.mScenePos);

        OnChanged();
    }
    #endregion

    #region 设置世界坐标
    public override void SetPos(Vector2 pos)
    {
        // mScenePos changes before PropHierarchy, PropsTraverse and UpdateBrick so they use the
        // new cell.
        if (base.mScenePos != pos)
        {
            base.mScenePos = pos;
            PropHierarchy();
            PropsTraverse();
            UpdateBrick(pos);
        }
        base.SetPos(pos);
    }
    #endregion

    #region 更新砖块
    /// <summary>
    /// For pos (0,0), this covers x -2..4 and rows 2 down to -4, each column top-down.
    /// </summary>
    public void UpdateBrick(Vector2 pos)
    {
        float centerX = pos.x;
        float centerY = pos.y;

        for(int i = 0;i < 7; i++)
        {
            for(int j = 0; j < 7; j ++)
            {
                SceneItemBase obj = EditMesh.Instance.GetSceneItemOne(new Vector2(centerX - 2 + i, centerY + 2 - j));

                // The cast assumes every same-ID item is a GrassPieceArithmetic.
                if (obj != null && obj.ID == base.ID)
                {
                    (obj as GrassPieceArithmetic).PropsTraverse();
                }
            }
        }
    }

    #endregion

    #region 变化
    public override void OnChanged()
    {
        base.OnChanged();
        
        PropHierarchy();

        PropsTraverse();

        UpdateBrick(base.mScenePos);

        // The deferred second pass recomputes bricks against the states settled in the first pass.
        StartCoroutine(HTimer.FrameNext(() => { UpdateBrick(base.mScenePos); }));
    }
    #endregion

    #region 自动铺砖算法
    public void PropsTraverse()
    {
        // Pattern digits as in the desert variant: 1 means no same-ID neighbour and 2 means one,
        // ordered up, down, left, right. Exactly one branch matches.
        if (TrueOrFalse(1, 1, 1, 1))
        {
            spriteRenderer.sprite = GrassPieceSprite(0);
        }
        else if (TrueOrFalse(2, 2, 2, 2))
        {
            GrassPieceAltitudeVariation();
        }
        else if (TrueOrFalse(1, 1, 1, 2))
        {
            spriteRenderer.sprite = spriteHorizontal;
            grassPieceColorType = GrassPieceColorType.Init;
            verticalGrassPieceColorType = VerticalGrassPieceType.None;
        }
        else if (TrueOrFalse(1, 1, 2, 1))
        {
            spriteRenderer.sprite = spriteHorizontal;
            grassPieceColorType = GrassPieceColorType.Init;
            verticalGrassPieceColorType = VerticalGrassPieceType.None;
        }
        else if (TrueOrFalse(2, 1, 1, 1))
        {
            GrassPieceORVerticalGrassPiece(Vector2.up);
        }
        else if (TrueOrFalse(1, 2, 1, 1))
        {
            GrassPieceORVerticalGrassPiece(Vector2.down);
        }
        else if (TrueOrFalse(2, 2, 1, 1))
        {
            VerticalGrassPieceAltitudeVariation();
        }
        else if (TrueOrFalse(1, 1, 2, 2))
        {
            spriteRenderer.sprite = spriteHorizontal;
            grassPieceColorType = GrassPieceColorType.Init;
            verticalGrassPieceColorType = VerticalGrassPieceType.None;
        }
        else if (TrueOrFalse(1, 2, 1, 2))
        {
            GrassPieceAltitudeVariation();
        }
        else if (TrueOrFalse(1, 2, 2, 1))
        {
            GrassPieceAltitudeVariation();
        }
        else if (TrueOrFalse(2, 1, 2, 1))
        {
            GrassPieceAltitudeVariation();
        }
        else if (TrueOrFalse(2, 1, 1, 2))
        {
            GrassPieceAltitudeVariation();
        }
        else if (TrueOrFalse(1, 2, 2, 2))
        {
            GrassPieceAltitudeVariation();
        }
        else if (TrueOrFalse(2, 1, 2, 2))
        {
            GrassPieceAltitudeVariation();
        }
        else if (TrueOrFalse(2, 2, 1, 2))
        {
            GrassPieceAltitudeVariation();
        }
        else if (TrueOrFalse(2, 2, 2, 1))
        {
            GrassPieceAltitudeVariation();
        }
    }
    #endregion

    #region 草砖
    //如果上方是垂直草砖
    public void GrassPieceORVerticalGrassPiece(Vector2 vector)
    {
        // Reached only when the cell at vector holds a same-ID item.
        VerticalGrassPieceType type = EditMesh.Instance.GetSceneItemOne(mScenePos + vector)
            .GetComponent<GrassPieceArithmetic>().verticalGrassPieceColorType;

        if (type != VerticalGrassPieceType.None)
        {
            if (type == VerticalGrassPieceType.DownmostStump && vector == Vector2.down)
            {
                spriteRenderer.sprite = spriteInit;
                grassPieceColorType = GrassPieceColorType.Init;
                verticalGrassPieceColorType = VerticalGrassPieceType.None;
            }
            else if (vector == Vector2.up)
            {
                spriteRenderer.sprite = VerticalGrassPieceSprite(2);
            }
            else
            {
                VerticalGrassPieceAltitudeVariation();
            }
        }
        else
        {
            GrassPieceAltitudeVariation();
        }
    }
    #endregion

    #region 垂直草砖
    //垂直草砖高度变化
    public void VerticalGrassPieceAltitudeVariation()
    {
        if (EditMesh.Instance.GetSceneItemOne(mScenePos + Vector2.up) != null)
        {
            SceneItemBase vector2SceneItemBase = EditMesh.Instance.GetSceneItemOne(mScenePos + Vector2.up);

            if (vector2SceneItemBase.ID == base.ID)
            {
                GrassPieceArithmetic vector2Brick = vector2SceneItemBase.GetComponent<GrassPieceArithmetic>();

                VerticalGrassPieceType vector2VerticalGrassPieceType = vector2Brick.verticalGrassPieceColorType;
                GrassPieceColorType vector2GrassPieceType = vector2Brick.grassPieceColorType;

                switch (vector2VerticalGrassPieceType)
                {
                    case VerticalGrassPieceType.None:
                        // For example, a DarkColor (1) brick above gives 2 = MaxDarkColor, so this
                        // brick shows the max-dark head.
                        switch (vector2GrassPieceType + 1)
                        {
                            case GrassPieceColorType.Init:
                                spriteRenderer.sprite = spriteHeadStump;
                                verticalGrassPieceColorType = VerticalGrassPieceType.HeadStump;
                                break;
                            case GrassPieceColorType.DarkColor:
                                spriteRenderer.sprite = spriteHeadStumpDarkColor;
                                verticalGrassPieceColorType = VerticalGrassPieceType.HeadStump;
                                break;
                            case GrassPieceColorType.MaxDarkColor:
                                spriteRenderer.sprite = spriteHeadMaxDarkColor;
                                verticalGrassPieceColorType = VerticalGrassPieceType.HeadStump;
                                break;
                        }
                        break;
                    case VerticalGrassPieceType.HeadStump:
                        spriteRenderer.sprite = VerticalGrassPieceSprite(1);
                        break;
                    case VerticalGrassPieceType.MiddleStump:
                        spriteRenderer.sprite = VerticalGrassPieceSprite(1);
                        break;
                    case VerticalGrassPieceType.DownmostStump:
                        spriteRenderer.sprite = VerticalGrassPieceSprite(1);
                        break;
                }
            }
            // A same-ID DownmostStump brick below replaces the chosen sprite with the bottom
            // piece.
            if (EditMesh.Instance.GetSceneItemOne(mScenePos + Vector2.down) != null)
            {
                SceneItemBase vector2MinusSceneItemBase = EditMesh.Instance.GetSceneItemOne(mScenePos + Vector2.down);
                if (vector2MinusSceneItemBase.ID == base.ID)
                {
                    if (vector2MinusSceneItemBase.GetComponent<GrassPieceArithmetic>().verticalGrassPieceColorType == VerticalGrassPieceType.DownmostStump)
                    {
                        spriteRenderer.sprite = spriteDownmostStump;
                    }
                }
            }
        }
        else
        {
            spriteRenderer.sprite = spriteHeadStump;
            verticalGrassPieceColorType = VerticalGrassPieceType.HeadStump;
        }
    }
    //设定垂直草砖对应哪张图;
    public Sprite VerticalGrassPieceSprite(int number)
    {
        switch (number)
        {
            case 1:
                sprite = spriteMiddleStump;
                verticalGrassPieceColorType = VerticalGrassPieceType.MiddleStump;
                break;
            case 2:
                sprite = spriteDownmostStump;
                verticalGrassPieceColorType = VerticalGrassPieceType.MiddleStump;
                break;
        }
        return sprite;
    }
    #endregion

    #region 草砖
    //草砖高度变化
    public void GrassPieceAltitudeVariation()
    {
        // The same shading as the desert variant: plain on top, dark next, and max-dark from the
        // third brick of a stack downward.
        if (EditMesh.Instance.GetSceneItemOne(mScenePos + Vector2.up) != null)
        {
            SceneItemBase vector2SceneItemBase = EditMesh.Instance.GetSceneItemOne(mScenePos + Vector2.up);

            if (vector2SceneItemBase.ID == base.ID)
            {
                GrassPieceArithmetic vector2Brick = vector2SceneItemBase.GetComponent<GrassPieceArithmetic>();

                GrassPieceColorType vector2GrassPieceType = vector2Brick.grassPieceColorType;
                VerticalGrassPieceType vector2VerticalGrassPieceType = vector2Brick.verticalGrassPieceColorType;

                if (vector2VerticalGrassPieceType == VerticalGrassPieceType.None ||
                    vector2VerticalGrassPieceType == VerticalGrassPieceType.DownmostStump)
                {
                    switch (vector2GrassPieceType)
                    {
                        case GrassPieceColorType.Init:
                            spriteRenderer.sprite = GrassPieceSprite(1);
                            break;
                        case GrassPieceColorType.DarkColor:
                            spriteRenderer.sprite = GrassPieceSprite(2);
                            break;
                        case GrassPieceColorType.MaxDarkColor:
                            spriteRenderer.sprite = GrassPieceSprite(2);
                            break;
                    }
                }
                else
                {
                    // Closes a column under a stump. The brick above reads the DownmostStump mark.
                    spriteRenderer.sprite = spriteInit;
                    grassPieceColorType = GrassPieceColorType.Init;
                    verticalGrassPieceColorType = VerticalGrassPieceType.DownmostStump;
                }
            }
            else
            {
                spriteRenderer.sprite = GrassPieceSprite(0);
            }
        }
        else
        {
            spriteRenderer.sprite = GrassPieceSprite(0);
        }
    }
    //设定草砖对应哪张图片;
    public Sprite GrassPieceSprite(int number)
    {
        // Each case updates the colour and vertical fields that the brick below reads.
        switch (number)
        {
            case 0:
                sprite = spriteInit;
                grassPieceColorType = GrassPieceColorType.Init;
                verticalGrassPieceColorType = VerticalGrassPieceType.None;
                break;
            case 1:
                sprite = spriteInitDarkColor;
                grassPieceColorType = GrassPieceColorType.DarkColor;
                verticalGrassPieceColorType = VerticalGrassPieceType.None;
                break;
            case 2:
                sprite = spriteInitMaxDarkColor;
                grassPieceColorType = GrassPieceColorType.DarkColor;
                verticalGrassPieceColorType = VerticalGrassPieceType.None;
                break;
        }
        return sprite;
    }
    //返回判断数(四周与该蓝砖相同的变形有多少个,包括自己);
    public int Judged(Vector2 vector)
    {
        // Gives 1 for an empty or different cell and 2 for the same ID, shared through
        // numberBrick.
        SceneItemBase vectorSceneItemBase = EditMesh.Instance.GetSceneItemOne(mScenePos + vector);
        if (vectorSceneItemBase == null || vectorSceneItemBase.ID != base.ID)
        {
            numberBrick = 1;
        }
        else if (vectorSceneItemBase != null && vectorSceneItemBase.ID == base.ID)
        {
            numberBrick = 2;
        }
        return numberBrick;
    }
    public bool TrueOrFalse(int up, int down, int left, int right)
    {
        // The four directions are tested in order, stopping at the first mismatch.
        return Judged(Vector2.up) == up && Judged(Vector2.down) == down && Judged(Vector2.left) == left && Judged(Vector2.right) == right;
    }
    #endregion

    #region 设定图层
    public void PropHierarchy()
    {
        // For example, (-4,10) gives 4 + 10 - 200 = -186.
        float x = -mScenePos.x;
        float y = mScenePos.y;
        float order = x + y - 200f;

        if (spriteRenderer != null)
        {
            // A position like (0.5, 0) produces "-200.5", which int.Parse rejects, so cells must
            // be whole numbers.
            spriteRenderer.sortingOrder = int.Parse(order.ToString());
        }
    }
    #endregion
}
