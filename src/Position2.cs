/*
 * An integer grid coordinate with component-wise addition and multiplication; Equles compares by
 * value, while == stays reference equality.
 */
using System;

/// <summary>
/// 整数坐标：网格块和场景物体的位置
/// </summary>
[Serializable]
public class Position2
{
    public int x;
    public int y;

    public Position2()
    {
    }

    public Position2(int x, int y)
    {
        this.x = x;
        this.y = y;
    }

    public static Position2 operator +(Position2 a, Position2 b)
    {
        return new Position2(a.x + b.x, a.y + b.y);
    }

    public static Position2 operator *(Position2 a, Position2 b)
    {
        // Multiplies per component: (2,3)*(4,5) gives (8,15).
        return new Position2(a.x * b.x, a.y * b.y);
    }

    public bool Equles(Position2 other)
    {
        return other != null && x == other.x && y == other.y;
    }
}
