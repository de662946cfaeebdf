/*
 * Maps a small integer to a brick sprite loaded by path from Unity's Resources folders, with
 * lookups for initial, horizontal and vertical bricks plus a desert set of each. Every method
 * writes into the one static sprite field and then returns it, so the field holds whichever sprite
 * any of the six methods loaded last. A number outside a method's cases leaves the field
 * untouched, so the caller gets that earlier sprite, or null if nothing has been loaded yet.
 */
using UnityEngine;

public class BrickResources 
{
    /// <summary>
    /// Shared by all six lookups and never reset between calls, which is why an unmatched number
    /// returns a stale sprite rather than null.
    /// </summary>
    public static Sprite sprite;

    public static Sprite InitBrickResources(int number)
    {
        // Numbers 1 to 12 run through three groups of four: the letter comes from (number-1)/4 and
        // the suffix from (number-1)%4+1, so 6 gives 5/4=1, which is B, and 5%4+1=2, which is
        // ui-cB2.
        switch (number)
        {
            case 1:
                // Resources.Load returns null when no sprite exists at the path, and that null is
                // stored in the shared field like any other result.
                sprite = Resources.Load<Sprite>("BrickUI/Init/ui-cA1"); break;
            case 2:
                sprite = Resources.Load<Sprite>("BrickUI/Init/ui-cA2"); break;
            case 3:
                sprite = Resources.Load<Sprite>("BrickUI/Init/ui-cA3"); break;
            case 4:
                sprite = Resources.Load<Sprite>("BrickUI/Init/ui-cA4"); break;
            case 5:
                sprite = Resources.Load<Sprite>("BrickUI/Init/ui-cB1"); break;
            case 6:
                sprite = Resources.Load<Sprite>("BrickUI/Init/ui-cB2"); break;
            case 7:
                sprite = Resources.Load<Sprite>("BrickUI/Init/ui-cB3"); break;
            case 8:
                sprite = Resources.Load<Sprite>("BrickUI/Init/ui-cB4"); break;
            case 9:
                sprite = Resources.Load<Sprite>("BrickUI/Init/ui-cC1"); break;
            case 10:
                sprite = Resources.Load<Sprite>("BrickUI/Init/ui-cC2"); break;
            case 11:
                sprite = Resources.Load<Sprite>("BrickUI/Init/ui-cC3"); break;
            case 12:
                sprite = Resources.Load<Sprite>("BrickUI/Init/ui-cC4"); break;
        }

        // Any number other than 1 to 12 reaches here without assignment, so this returns whatever
        // the previous call of any lookup left behind.
        return sprite;
    }

    /// <summary>
    /// 水平块图片加载
    /// </summary>
    /// <param name="number">号码.</param>
    public static Sprite HorizontalBrickResources(int number)
    {
        // Only 1 to 4 are mapped, and any other number falls through to return the last loaded
        // sprite.
        switch (number)
        {
            case 1:
                sprite = Resources.Load<Sprite>("BrickUI/Horizontal/ui-h1"); break;
            case 2:
                sprite = Resources.Load<Sprite>("BrickUI/Horizontal/ui-h2"); break;
            case 3:
                sprite = Resources.Load<Sprite>("BrickUI/Horizontal/ui-h3"); break;
            case 4:
                sprite = Resources.Load<Sprite>("BrickUI/Horizontal/ui-h4"); break;
        }

        return sprite;
    }

    public static Sprite VerticalBrickResources(int number)
    {
        // Valid numbers are 1 to 8, one per sA sprite, and anything else returns the previous
        // sprite.
        switch (number)
        {
            case 1:
                sprite = Resources.Load<Sprite>("BrickUI/Vertical/ui-sA1"); break;
            case 2:
                sprite = Resources.Load<Sprite>("BrickUI/Vertical/ui-sA2"); break;
            case 3:
                sprite = Resources.Load<Sprite>("BrickUI/Vertical/ui-sA3"); break;
            case 4:
                sprite = Resources.Load<Sprite>("BrickUI/Vertical/ui-sA4"); break;
            case 5:
                sprite = Resources.Load<Sprite>("BrickUI/Vertical/ui-sA5"); break;
            case 6:
                sprite = Resources.Load<Sprite>("BrickUI/Vertical/ui-sA6"); break;
            case 7:
                sprite = Resources.Load<Sprite>("BrickUI/Vertical/ui-sA7"); break;
            case 8:
                sprite = Resources.Load<Sprite>("BrickUI/Vertical/ui-sA8"); break;
        }
        return sprite;
    }



    /// <summary>
    /// 沙漠关卡Brick Resources.
    /// </summary>
    /// <returns>The init brick resources.</returns>
    /// <param name="number">Number.</param>
    public static Sprite DesertInitBrickResources(int number)
    {
        // Numbers go in pairs per letter: 1 and 2 are A, 3 and 4 are B, 5 and 6 are C, with the
        // suffix alternating 1 and 2, so 3 gives ui-B1.
        switch (number)
        {
            case 1:
                sprite = Resources.Load<Sprite>("BrickUI/DesertBrick/ui-A1"); break;
            case 2:
                sprite = Resources.Load<Sprite>("BrickUI/DesertBrick/ui-A2"); break;
            case 3:
                sprite = Resources.Load<Sprite>("BrickUI/DesertBrick/ui-B1"); break;
            case 4:
                sprite = Resources.Load<Sprite>("BrickUI/DesertBrick/ui-B2"); break;
            case 5:
                sprite = Resources.Load<Sprite>("BrickUI/DesertBrick/ui-C1"); break;
            case 6:
                sprite = Resources.Load<Sprite>("BrickUI/DesertBrick/ui-C2"); break;
        }
        return sprite;
    }

    public static Sprite DesertHorizontalBrickResources(int number)
    {
        // Only 1 and 2 are mapped here, and other numbers keep the earlier sprite.
        switch (number)
        {
            case 1:
                sprite = Resources.Load<Sprite>("BrickUI/DesertBrick/ui-H1"); break;
            case 2:
                sprite = Resources.Load<Sprite>("BrickUI/DesertBrick/ui-H2"); break;
        }
        return sprite;
    }

    public static Sprite DesertVerticalBrickResources(int number)
    {
        // Only 1 to 3 are mapped, and other numbers return the last sprite any lookup loaded.
        switch (number)
        {
            case 1:
                sprite = Resources.Load<Sprite>("BrickUI/DesertBrick/ui-S1"); break;
            case 2:
                sprite = Resources.Load<Sprite>("BrickUI/DesertBrick/ui-S2"); break;
            case 3:
                sprite = Resources.Load<Sprite>("BrickUI/DesertBrick/ui-S3"); break;
        }
        return sprite;
    }
}
