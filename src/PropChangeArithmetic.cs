/*
 * Auto-tiles a grass brick: each instance picks its sprite from which of its four grid neighbours
 * hold a brick with the same ID, and from the state those neighbours recorded. Init loads randomly
 * chosen sprite variants once. After that, position changes, edits, resets and destruction
 * recompute the draw order and call UpdateBrick, which reruns PropsTraverse on every same-ID brick
 * in the surrounding 5x5 cells. PropsTraverse classifies the neighbour pattern and picks a flat,
 * top, shaded or vertical-stem sprite. It stores grassPieceColorType and
 * verticalGrassPieceColorType so that neighbouring bricks can read them.
 */
using UnityEngine;

public class PropChangeArithmetic : SceneItemBase
{
    public SpriteRenderer spriteRenderer;
    bool isTraversalLocation;
    Sprite spriteHorizontal;
    Sprite spriteInit;
    Sprite spriteInitDarkColor;
    Sprite spriteInitMaxDarkColor;
    Sprite spriteHeadStump;
    Sprite spriteHeadStumpDarkColor;
    Sprite spriteHeadMaxDarkColor;
    Sprite spriteMiddleStump;
    Sprite spriteDownmostStump;
    /// <summary>
    /// A scratch field returned by GrassPieceSprite and VerticalGrassPieceSprite. A number with no
    /// matching case returns whatever this field last held.
    /// </summary>
    Sprite sprite;
    /// <summary>
    /// Scratch result of Judged: 1 means no same-ID neighbour, 2 means one.
    /// </summary>
    int numberBrick;
    /// <summary>
    /// The declared order is relied on. VerticalGrassPieceAltitudeVariation adds 1 to a value of
    /// this enum, so Init + 1 is DarkColor and MaxDarkColor + 1 is None.
    /// </summary>
    public enum GrassPieceColorType
    {
        Init,
        DarkColor,
        MaxDarkColor,
        None
    }
    public GrassPieceColorType grassPieceColorType;
    public enum VerticalGrassPieceType
    {
        None,
        HeadStump,
        MiddleStump,
        DownmostStump
    }
    /// <summary>
    /// Marks a brick's place in a vertical stem, with None for an ordinary block. DownmostStump is
    /// also set on the block found right under a stem.
    /// </summary>
    public VerticalGrassPieceType verticalGrassPieceColorType;

    protected override void Init()
    {
        base.Init();
        // The renderer is fetched before PropHierarchy runs, because PropHierarchy skips the
        // sorting order while the renderer is null.
        spriteRenderer = transform.GetComponent<SpriteRenderer>();
        // Random.Range with int arguments excludes the upper bound, so these pick variants 1–4,
        // 5–8 and 9–12, and the middle stump picks 4–7. Each brick keeps its draws for its whole
        // lifetime.
        spriteHorizontal = BrickResources.HorizontalBrickResources(Random.Range(1, 5));
        spriteInit = BrickResources.InitBrickResources(Random.Range(1, 5));
        spriteInitDarkColor = BrickResources.InitBrickResources(Random.Range(5, 9));
        spriteInitMaxDarkColor = BrickResources.InitBrickResources(Random.Range(9, 13));
        spriteHeadStump = BrickResources.VerticalBrickResources(1);
        spriteHeadStumpDarkColor = BrickResources.VerticalBrickResources(2);
        spriteHeadMaxDarkColor = BrickResources.VerticalBrickResources(3);
        spriteMiddleStump = BrickResources.VerticalBrickResources(Random.Range(4, 8));
        spriteDownmostStump = BrickResources.VerticalBrickResources(8);
        PropHierarchy();
        // Retiles this brick and the same-ID bricks around it so they take the new brick into
        // account.
        UpdateBrick(mScenePos);
    }

    public override void DestroyItem()
    {
        base.DestroyItem();
        // Lets the same-ID neighbours re-evaluate their sprites against the grid as
        // base.DestroyItem leaves it.
        UpdateBrick(mScenePos);
    }

    public override void SetPos(Vector2 pos)
    {
        // The retiling is skipped when the position is unchanged, but base.SetPos still runs on
        // every call.
        if (mScenePos != pos)
        {
            mScenePos = pos;
            PropHierarchy();
            PropsTraverse();
            UpdateBrick(pos);
        }
        base.SetPos(pos);

    }
     /// <summary>
     /// 动态更新周围的砖块
     /// </summary>
     /// <param name="pos"></param>
    public void UpdateBrick(Vector2 pos)
    {  
       float x = pos.x;
        float y = pos.y;

        // i walks columns x-2 to x+2, and j walks rows y+2 down to y-2. Within each column, upper
        // bricks are therefore retiled before lower ones, which matters because a lower brick's
        // choice reads the type fields of the brick above. The brick itself is included.
        for (int i = 0; i < 5; i++)
        {
            for (int j = 0; j < 5; j++)
            {
                var one = EditMesh.Instance.GetSceneItemOne(new Vector2(x-2+i, y+2-j));
                if (one != null)
                {
                    // A matching ID is what marks an item as another brick of this kind, and the
                    // cast below relies on that.
                    if (one.ID == ID)
                    {
                        (one as PropChangeArithmetic).PropsTraverse();
                       
                    }

                }
            }
        }
    }
    public override void OnChanged()
    {
        base.OnChanged();
        // Order: the sorting order first, then this brick, then the neighbourhood, which runs
        // PropsTraverse on this brick again.
        PropHierarchy();
        PropsTraverse();
        UpdateBrick(mScenePos);
    }
    public void PropsTraverse()
    {
        // Each argument list is (up, down, left, right), with 1 for no same-ID neighbour and 2 for
        // one. The sixteen branches cover every combination, so exactly one runs. Example: bricks
        // only to the left and right give (1, 1, 2, 2) and the flat horizontal sprite. Comparisons
        // short-circuit, so lookups stop at the first side that does not match.
        if (TrueOrFalse(1, 1, 1, 1))
        {
            // An isolated brick gets the plain top sprite, with its types reset to Init and None.
            spriteRenderer.sprite = GrassPieceSprite(0);
        }
        //多样性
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
            // With only a brick above, the result depends on whether that brick is part of a
            // vertical stem.
            GrassPieceORVerticalGrassPiece(Vector2.up);
        }
        else if (TrueOrFalse(1, 2, 1, 1))
        {
            GrassPieceORVerticalGrassPiece(Vector2.down);
        }
        else if (TrueOrFalse(2, 2, 1, 1))
        {
            // Bricks above and below but none beside put this brick inside a vertical stem.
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
            // Patterns with a side neighbour plus something above or below use the depth-shading
            // rule.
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
    /// <summary>
    /// 上方是否是Grass_垂直  拿到上方方块color类型
    /// </summary>
    public void GrassPieceORVerticalGrassPiece(Vector2 vector)
    {
        // PropsTraverse calls this only after Judged has found a same-ID brick at that offset, so
        // the lookup is not null there.
        var type = EditMesh.Instance.GetSceneItemOne(mScenePos + vector).GetComponent<PropChangeArithmetic>().verticalGrassPieceColorType;

        if (type != VerticalGrassPieceType.None)
        {
            if (type == VerticalGrassPieceType.DownmostStump)
            {
                // When the brick below is marked DownmostStump, this brick takes the plain sprite
                // and the Init colour and returns early. Its own vertical type is left as it was.
                if (vector == Vector2.down)
                {
                    spriteRenderer.sprite = spriteInit;
                    grassPieceColorType = GrassPieceColorType.Init;
                    type = VerticalGrassPieceType.None;
                    return;
                }
            }
          
            // With the stem above, this brick ends the stem and gets the downmost stump sprite.
            if (vector ==Vector2.up)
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

    /// <summary>
    /// 物体恢复
    /// </summary>
    protected override void OnReset()
    {
        base.OnReset();
        UpdateBrick(mScenePos);
    }
    /// <summary>
    /// 垂直grass随机方块组合
    /// </summary>
    public void VerticalGrassPieceAltitudeVariation()
    {
        SceneItemBase one = EditMesh.Instance.GetSceneItemOne(mScenePos + Vector2.up);
        // If nothing is above, the else branch makes this brick the head of the stem.
        if (EditMesh.Instance.GetSceneItemOne(mScenePos + Vector2.up) != null)
        {
            if (one.ID == ID)
            {
                var up = one.GetComponent<PropChangeArithmetic>();
                switch (up.verticalGrassPieceColorType)
                {
                    case VerticalGrassPieceType.None:
                        // Enum arithmetic picks a head shade one step darker than the plain brick
                        // above. Above Init gives the dark head, and above DarkColor gives the
                        // darkest head. Above MaxDarkColor yields None, which no case matches, so
                        // the sprite stays as it was.
                        switch (up.grassPieceColorType + 1)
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
                    // Any stem piece above makes this brick a middle stump.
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
            // This check runs even when the brick above has a different ID. A DownmostStump-marked
            // brick below overrides the earlier choice with the downmost stump sprite.
            if (EditMesh.Instance.GetSceneItemOne(mScenePos + Vector2.down) != null)
            {
                one = EditMesh.Instance.GetSceneItemOne(mScenePos + Vector2.down);
                if (one.ID == ID && one.GetComponent<PropChangeArithmetic>().verticalGrassPieceColorType == VerticalGrassPieceType.DownmostStump)
                {
                    spriteRenderer.sprite = spriteDownmostStump;
                    return;
                }
            }
        }
        else
        {
            spriteRenderer.sprite = spriteHeadStump;
            verticalGrassPieceColorType = VerticalGrassPieceType.HeadStump;
        }
    }
    /// <summary>
    /// Returns the middle stump sprite for 1 or the downmost stump sprite for 2, and records
    /// MiddleStump in both cases.
    /// </summary>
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
   public void GrassPieceAltitudeVariation()
    {   //当上方数据块 不为空时
      
                SceneItemBase one = EditMesh.Instance.GetSceneItemOne(mScenePos + Vector2.up);
                if (EditMesh.Instance.GetSceneItemOne(mScenePos + Vector2.up) != null)
                {
                    if (one.ID == ID)
                    {
                        var up = one.GetComponent<PropChangeArithmetic>();
                        // Shading goes one step darker per row below a plain brick. Example: in a
                        // solid column the top brick is Init and the next is DarkColor. The third
                        // gets the darkest sprite but records DarkColor, so every deeper brick
                        // repeats the darkest sprite.
                        if (up.verticalGrassPieceColorType == VerticalGrassPieceType.None || up.verticalGrassPieceColorType == VerticalGrassPieceType.DownmostStump)
                        {
                            switch (up.grassPieceColorType)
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
                            // Under a head or middle stump, the brick restarts at the plain sprite
                            // and is tagged DownmostStump for the bricks above and below to read.
                            spriteRenderer.sprite = spriteInit;
                            grassPieceColorType = GrassPieceColorType.Init;
                            verticalGrassPieceColorType = VerticalGrassPieceType.DownmostStump;
                        }
                    }
                    else
                    {
                        // When the brick above is a different item, or nothing is above, this
                        // brick is a top surface.
                        spriteRenderer.sprite = GrassPieceSprite(0);
                    }
                }
                else
                {
                    spriteRenderer.sprite = GrassPieceSprite(0);

                }
            }
    /// <summary>
    /// Maps 0, 1 and 2 to the plain, dark and darkest variants and resets the vertical type to
    /// None. Case 2 records DarkColor, not MaxDarkColor.
    /// </summary>
    public Sprite GrassPieceSprite(int number)
    {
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
    /// <summary>
    /// 判定四周情况
    /// </summary>
    /// <param name="vector"></param>
    /// <returns></returns>
    public int Judged(Vector2 vector)
    {
        // A matching ID is the only test for adjacency, so a different item counts as empty. Every
        // case sets numberBrick to 1 or 2.
        var one = EditMesh.Instance.GetSceneItemOne(mScenePos + vector);
        if (one == null || one.ID != ID)
        {
            numberBrick = 1;
        }
        else if (one!=null && one.ID == ID)
        {
            numberBrick = 2;
        }
        return numberBrick;
    }
    public bool TrueOrFalse(int up,int down,int left,int right)
    {
        return Judged(Vector2.up) == up && Judged(Vector2.down) == down && Judged(Vector2.left) == left && Judged(Vector2.right) == right;
    }
    public void PropHierarchy()
    {
        float x = -mScenePos.x;
        float y = mScenePos.y;
        // Example: position (3, 5) gives -3 + 5 - 200 = -198. Moving right or down lowers the
        // order, so those bricks draw behind their upper-left neighbours.
        float order = (x + y) - 200;

            if (spriteRenderer != null)
            {
                // The text round trip parses only for whole-number positions. A fractional order
                // such as -197.5 makes int.Parse throw FormatException.
                spriteRenderer.sortingOrder = int.Parse(order.ToString());           
            }
        
      
    }

}
