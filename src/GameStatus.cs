/// <summary>
/// 游戏状态：进入EditScene场景时按它决定编辑、试玩还是游玩
/// </summary>
public enum GameStatus
{
    Gaming,
    Edit,
    EditNet,
    Story,
    Challenge,
    /// <summary>
    /// Set when a level from the upload list is opened in EditScene.
    /// </summary>
    Test
}
