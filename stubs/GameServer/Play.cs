// The game-server stand-in's play records: a finished level's time, kept for the lists that read play records.
using System.Collections.Generic;

public sealed partial class GameServer
{
    private sealed partial class State
    {
        public List<PlayRecord> playRecords = new List<PlayRecord>();
    }

    private sealed class PlayRecord
    {
        public int uid;
        public int levelId;
        public int type;//0 a story level, 1 a player's level
        public int playTime;//seconds
        public int platform;//0 Android
    }

    /// <summary>[uid, levelId, type, seconds, platform] → 0: a level finished, its time recorded.</summary>
    [Request("play_level_after")]
    private byte[] PlayLevelAfter(MessageData body)
    {
        var record = new PlayRecord { uid = body.GetInt(), levelId = body.GetInt(), type = body.GetInt(), playTime = body.GetInt(), platform = body.GetInt() };
        WithId(record.uid);
        state.playRecords.Add(record);
        return Reply(0);
    }
}
