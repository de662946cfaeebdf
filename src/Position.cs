using System;

/// <summary>
/// 输入记录里的点击位置
/// </summary>
[Serializable]
public class Position
{
    public float x;
    public float y;
}
