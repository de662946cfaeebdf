// The game-server stand-in's part for the level editor: a player's uploaded level saved back from the editor.
public sealed partial class GameServer
{
    /// <summary>XUploadMapData → 0: the player's level whose number LUUID holds takes the map sent; 1 when the player
    /// has no such level.</summary>
    [Request("edit_level")]
    private byte[] EditLevel(MessageData body)
    {
        var upload = new XUploadMapData();
        body.Pakcet2Object(upload);
        Level level = state.onlineLevels.Find(l => l.uid == upload.uid && l.id.ToString() == upload.LUUID);
        if (level == null || upload.mapbytes.Count == 0)
        {
            return Status(1);
        }
        level.map = upload.mapbytes.ToArray();
        return Status(0);
    }
}
