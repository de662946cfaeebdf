using System.Collections.Generic;

/// <summary>
/// 游戏中心：上一局的输入记录（FrameRecord在InputController.cs中）
/// </summary>
public partial class GameCenter
{
    public List<FrameRecord> frameRecords = new List<FrameRecord>();
}
