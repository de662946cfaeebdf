// The game-server stand-in's part for the main menu's screens (Canvas_newMain), levels: player levels (upload, lists,
// search, details, comments, likes, collects, tags, plays and records) and official levels. What the players hold
// (profiles, follows, rewards, mail, goods) is in MainMenuPlayers.cs. Rewards and prices come from the game's own
// tables (TableFileReader), read once.
using System;
using System.Collections.Generic;
using System.Linq;

public sealed partial class GameServer
{
    private sealed partial class State
    {
        public List<Level> onlineLevels = new List<Level>();
        public List<int[]> following = new List<int[]>();//[follower, followed]
        public List<XLevelEmail> mails = new List<XLevelEmail>();
        public List<XFeedback> feedbackThread = new List<XFeedback>();
        public List<Owned> ownedGoods = new List<Owned>();
        public List<PlayerRecord> progress = new List<PlayerRecord>();
        public int playCount;//plays counted so far
    }

    private sealed class Level
    {
        public int id, uid, jackpot;//uid 1: an official level, its id the adventure level's
        public string name, describe, label, luuid, time;
        public byte[] map;
        public List<int> praises = new List<int>(), collects = new List<int>(), labelled = new List<int>();
        public List<XLevelCommentVo> comments = new List<XLevelCommentVo>();
        public List<int[]> plays = new List<int[]>();//[uid, the play's number on the server]: the plays started
    }

    private sealed class Owned
    {
        public int uid, gid, gtype, gnum;
    }

    /// <summary>A player's claims and today's counts.</summary>
    private sealed class PlayerRecord
    {
        public int uid, signDays, uploads, challenges, praises, comments;
        public string day = "", signDay = "";
        public List<int> achievements = new List<int>(), tasks = new List<int>();//claimed
    }

    private const int Official = 1;
    private static readonly object tableLock = new object();
    private static readonly Dictionary<Type, object> tables = new Dictionary<Type, object>();

    private static List<T> Table<T>()
    {
        lock (tableLock)
        {
            if (!tables.TryGetValue(typeof(T), out object rows))
            {
                tables[typeof(T)] = rows = TableFileReader.Instance.LoadToBean<T>();
            }
            return (List<T>)rows;
        }
    }

    private static string Today => DateTime.Now.ToString("yyyy-MM-dd");

    private PlayerRecord RecordOf(int uid)
    {
        WithId(uid);
        PlayerRecord p = state.progress.Find(v => v.uid == uid);
        if (p == null)
        {
            state.progress.Add(p = new PlayerRecord { uid = uid });
        }
        if (p.day != Today)
        {
            p.day = Today;
            p.uploads = p.challenges = p.praises = p.comments = 0;
            p.tasks.Clear();
        }
        return p;
    }

    private void Mail(int uid, string title, string text, int goodsId, int goodsNum)
    {
        state.mails.Add(new XLevelEmail { id = state.mails.Count + 1, emailTitle = title, emailText = text, sendTime = Today, sendUserId = 1, sendUserName = "官方", reciveId = uid, reciveUserName = WithId(uid).info.username, goodsId = goodsId, goodsNum = goodsNum });
    }

    /// <summary>Gives a reward: item 1 is the crystals (money_one), any other item goes to the player's goods.</summary>
    private void Give(int uid, int itemId, int number)
    {
        if (itemId == 1)
        {
            WithId(uid).info.money_one += number;
            return;
        }
        Owned owned = state.ownedGoods.Find(g => g.uid == uid && g.gid == itemId);
        if (owned == null)
        {
            ItemTables item = Table<ItemTables>().Find(v => v.id == itemId);
            state.ownedGoods.Add(owned = new Owned { uid = uid, gid = itemId, gtype = item == null ? 0 : item.ItemType });
        }
        owned.gnum += number;
    }

    private static byte[] Status(int status)
    {
        return Reply(status);
    }

    // ---- levels ----

    private Level OnlineLevel(int id)
    {
        return state.onlineLevels.Find(l => l.id == id) ?? throw new Refused(404, "No such level");
    }

    private XUserInfoData Owner(int uid)
    {
        return uid == Official ? new XUserInfoData { id = Official, head = "0", username = "官方", playSynopais = "" } : WithId(uid).info;
    }

    private bool Passed(Level l, int uid) => Passes(l).Any(p => p[0] == uid);

    /// <summary>The level's passes (play_level_after) as [uid, seconds], first first.</summary>
    private IEnumerable<int[]> Passes(Level l) => state.playRecords.Where(r => r.levelId == l.id && (r.type == 0) == (l.uid == Official)).Select(r => new[] { r.uid, r.playTime });

    private XUserLevelVo LevelVo(Level l, int viewer)
    {
        XUserInfoData owner = Owner(l.uid);
        return new XUserLevelVo
        {
            uid = l.uid, head = owner.head, userName = owner.username, levelId = l.id, levelName = l.name, levelScreenshotUrl = "",
            levelLabel = l.label, levelUrl = Url + "level_data?" + l.id, levelPraiseNum = l.praises.Count, levelCommentNum = l.comments.Count,
            levelMoneyoneNum = l.jackpot, levelChanllengeNum = l.plays.Count, levelPassedNum = Passes(l).Select(p => p[0]).Distinct().Count(),
            isPassed = Passed(l, viewer) ? 1 : 0, isPraise = l.praises.Contains(viewer) ? 1 : 0, isComment = l.comments.Exists(c => c.uid == viewer) ? 1 : 0, updateTime = l.time,
        };
    }

    private byte[] LevelList(IEnumerable<Level> levels, int viewer, int page = 1, int size = int.MaxValue)
    {
        return Reply(levels.Skip((Math.Max(page, 1) - 1) * size).Take(size).Select(l => LevelVo(l, viewer)).ToList());
    }

    private IEnumerable<Level> PlayerLevels => state.onlineLevels.Where(l => l.uid != Official);

    /// <summary>The best time of each player who passed, as [uid, seconds], fastest first.</summary>
    private List<int[]> Records(Level l)
    {
        return Passes(l).GroupBy(p => p[0]).Select(g => g.OrderBy(p => p[1]).First()).OrderBy(p => p[1]).ToList();
    }

    /// <summary>XUploadMapData → 0, or 1 when the prize pool is more than the player's crystals.</summary>
    [Request("upload_level")]
    private byte[] UploadOnlineLevel(MessageData body)
    {
        byte[] older = OlderUpload(body);
        if (older != null)
        {
            return older;
        }
        var upload = new XUploadMapData();
        body.Pakcet2Object(upload);
        XUserInfoData player = WithId(upload.uid).info;
        if (upload.jackpot > player.money_one || upload.mapbytes.Count == 0)
        {
            return Status(1);
        }
        player.money_one -= upload.jackpot;
        state.onlineLevels.Add(new Level { id = NextLevelId(), uid = upload.uid, jackpot = upload.jackpot, name = upload.levelName, describe = upload.description, label = upload.levelLabel, luuid = upload.LUUID, time = Today, map = upload.mapbytes.ToArray() });
        RecordOf(upload.uid).uploads++;
        return Status(0);
    }

    /// <summary>GET level_data?id: the level's file, as the editor saved it.</summary>
    [Request("level_data")]
    private byte[] LevelData(MessageData body)
    {
        return OnlineLevel(int.Parse(query.TrimStart('?'))).map;
    }

    /// <summary>[uid, adventure id] → XUserLevelVo of the official level, uid 0 when there is none.</summary>
    [Request("get_official_levle")]
    private byte[] GetOfficialLevel(MessageData body)
    {
        int uid = body.GetInt(), id = body.GetInt();
        Level level = OfficialLevel(id);
        return level == null ? Reply(new XUserLevelVo { head = "", userName = "", levelName = "", levelScreenshotUrl = "", levelLabel = "", levelUrl = "", updateTime = "" }) : Reply(LevelVo(level, uid));
    }

    /// <summary>The official level of an adventure level (AdventureTables): one screen, the birth point, the end point a few cells on.</summary>
    private Level OfficialLevel(int id)
    {
        Level level = state.onlineLevels.Find(l => l.uid == Official && l.id == id);
        AdventureTables row = Table<AdventureTables>().Find(v => v.id == id);
        if (level == null && row != null)
        {
            var map = new EditSceneInfo { meshInfo = new List<Position2> { new Position2(0, 0) }, SceneInfo = new List<SceneItemInfo>(), setInfo = new List<MetaValue>() };
            map.SceneInfo.Add(new SceneItemInfo { id = "1024", pos = new Position2(1, 0), metas = new List<MetaValue>() });
            map.SceneInfo.Add(new SceneItemInfo { id = "1025", pos = new Position2(2 + id, 0), metas = new List<MetaValue>() });
            foreach (string[] meta in new[] { new[] { "set_Roles", "[0,1,2]" }, new[] { "set_jiangchi", "0" }, new[] { "set_zhuti", "0" }, new[] { "set_LevelName", row.name }, new[] { "set_describe", "" }, new[] { "set_levelDifficulty", "0" }, new[] { "set_levelType", "0" } })
            {
                map.PutMetaValue(meta[0], meta[1]);
            }
            var bytes = new MessageData();
            bytes.AddObject(map);
            state.onlineLevels.Add(level = new Level { id = id, uid = Official, name = row.name, describe = "", label = "-1,-1", luuid = "", time = "", map = bytes.ToDataBytes() });
        }
        return level;
    }

    /// <summary>[uid, "0" adventure / "1" player level, level id] → 0, or 1 when there is no such level.</summary>
    [Request("play_level_before")]
    private byte[] PlayLevelBefore(MessageData body)
    {
        int uid = body.GetInt();
        bool official = body.GetString() == "0";
        int id = body.GetInt();
        Level level = official ? OfficialLevel(id) : state.onlineLevels.Find(l => l.id == id && l.uid != Official);
        if (level == null || official && level.id > WithId(uid).info.officialNum + 1)
        {
            return Status(1);
        }
        level.plays.Add(new[] { uid, ++state.playCount });
        RecordOf(uid).challenges++;
        return Status(0);
    }

    /// <summary>A pass of the next official level (play_level_after, story) opens the one after it and gives its reward.</summary>
    partial void Answered(string request)
    {
        PlayRecord pass = request == "play_level_after" ? state.playRecords[state.playRecords.Count - 1] : null;
        XUserInfoData player = pass == null || pass.type != 0 ? null : WithId(pass.uid).info;
        if (player != null && pass.levelId == player.officialNum + 1)
        {
            player.officialNum++;
            AdventureTables row = Table<AdventureTables>().Find(v => v.id == pass.levelId);
            Give(pass.uid, 1, row == null ? 0 : LuaUtils.StringToInt(row.reward));
        }
    }

    /// <summary>[uid, page] → the others' levels, most liked first, 12 a page.</summary>
    [Request("get_recommend_level")]
    private byte[] GetRecommendLevel(MessageData body)
    {
        int uid = body.GetInt();
        return LevelList(PlayerLevels.Where(l => l.uid != uid).OrderByDescending(l => l.praises.Count).ThenByDescending(l => l.id), uid, body.GetInt(), 12);
    }

    /// <summary>[uid, page] → the most played levels, 10 a page.</summary>
    [Request("get_hot_level_list")]
    private byte[] GetHotLevelList(MessageData body)
    {
        int uid = body.GetInt();
        return LevelList(PlayerLevels.OrderByDescending(l => l.plays.Count).ThenByDescending(l => l.id), uid, body.GetInt(), 10);
    }

    /// <summary>[uid, page] → the levels the player last played, 10 a page.</summary>
    [Request("get_recently_play_level")]
    private byte[] GetRecentlyPlayLevel(MessageData body)
    {
        int uid = body.GetInt();
        return LevelList(PlayerLevels.Where(l => l.plays.Exists(p => p[0] == uid)).OrderByDescending(l => l.plays.Last(p => p[0] == uid)[1]), uid, body.GetInt(), 10);
    }

    /// <summary>[uid, page, filter (1 newest, 2 most liked, 3 most played, 4 with the label), label] → 3 a page.</summary>
    [Request("get_all_levels")]
    private byte[] GetAllOnlineLevels(MessageData body)
    {
        int uid = body.GetInt(), page = body.GetInt(), filter = body.GetInt();
        string label = body.GetString();
        IEnumerable<Level> levels = PlayerLevels.OrderByDescending(l => l.id);
        if (filter == 2 || filter == 3)
        {
            levels = levels.OrderByDescending(l => filter == 2 ? l.praises.Count : l.plays.Count);
        }
        else if (filter == 4)
        {
            levels = levels.Where(l => l.label.Split(',').Contains(label));
        }
        return LevelList(levels, uid, page, 3);
    }

    /// <summary>[0, uid, 1, name] by name, or [1, uid, id, ""] by id → the levels found.</summary>
    [Request("search_level")]
    private byte[] SearchLevel(MessageData body)
    {
        bool byId = body.GetInt() == 1;
        int uid = body.GetInt(), id = body.GetInt();
        string name = body.GetString();
        return LevelList(PlayerLevels.Where(l => byId ? l.id == id : l.name.Contains(name)), uid);
    }

    /// <summary>[uid, kind] → the levels the player collected (0) or liked (1).</summary>
    [Request("get_collect_or_praise_level")]
    private byte[] GetCollectOrPraiseLevel(MessageData body)
    {
        int uid = body.GetInt();
        bool liked = body.GetInt() == 1;
        return LevelList(PlayerLevels.Where(l => (liked ? l.praises : l.collects).Contains(uid)), uid);
    }

    /// <summary>uid → the levels the player uploaded.</summary>
    [Request("get_design_level")]
    private byte[] GetDesignLevel(MessageData body)
    {
        int uid = body.GetInt();
        return LevelList(PlayerLevels.Where(l => l.uid == uid).OrderByDescending(l => l.id), uid);
    }

    /// <summary>[uid, page] → the levels of the players followed, 10 a page; -1 when the player follows nobody.</summary>
    [Request("get_subcrib_players_level")]
    private byte[] GetSubcribPlayersLevel(MessageData body)
    {
        int uid = body.GetInt();
        List<int> followed = state.following.Where(f => f[0] == uid).Select(f => f[1]).ToList();
        return followed.Count == 0 ? Status(-1) : LevelList(PlayerLevels.Where(l => followed.Contains(l.uid)).OrderByDescending(l => l.id), uid, body.GetInt(), 10);
    }

    /// <summary>level id → XLevelSynopsisVo: prize pool, counts and the fastest pass.</summary>
    [Request("get_level_synopsis")]
    private byte[] GetLevelSynopsis(MessageData body)
    {
        Level l = OnlineLevel(body.GetInt());
        XUserLevelVo vo = LevelVo(l, 0);
        int[] best = Records(l).FirstOrDefault();
        XUserInfoData fastest = best == null ? null : Owner(best[0]);
        return Reply(new XLevelSynopsisVo
        {
            lid = l.id, money = l.jackpot, ChallageNum = vo.levelChanllengeNum, passedNum = vo.levelPassedNum,
            lpv = best == null ? new XLevelPlayedVo { lid = -1 } : new XLevelPlayedVo { lid = l.id, head = fastest.head, username = fastest.username, playTime = best[1] },
        });
    }

    /// <summary>[uid, level id] → XLevelDetailsVo, with the first player who passed.</summary>
    [Request("get_level_details")]
    private byte[] GetLevelDetails(MessageData body)
    {
        int uid = body.GetInt();
        Level l = OnlineLevel(body.GetInt());
        XUserLevelVo vo = LevelVo(l, uid);
        int[] first = Passes(l).FirstOrDefault();
        XUserInfoData firstPlayer = first == null ? null : Owner(first[0]);
        int[] mine = Records(l).Find(p => p[0] == uid);
        return Reply(new XLevelDetailsVo
        {
            uid = l.uid, head = vo.head, userName = vo.userName, levelId = l.id, levelName = l.name, levelUrl = vo.levelUrl, Leveldescribe = l.describe, levelLabel = l.label,
            levelPraiseNum = vo.levelPraiseNum, levelMoneyoneNum = l.jackpot, levelChanllengeNum = vo.levelChanllengeNum, levelPassedNum = vo.levelPassedNum,
            isPassed = vo.isPassed, isPraise = vo.isPraise, isCollect = l.collects.Contains(uid) ? 1 : 0, isLabel0 = l.labelled.Contains(uid) ? 1 : 0, updateTime = l.time,
            myTime = mine == null ? 0 : mine[1],
            playerVo = first == null ? new PlayerVo() : new PlayerVo { uid = first[0], head = firstPlayer.head, username = firstPlayer.username },
        });
    }

    /// <summary>[level id, type] → the comments, oldest first.</summary>
    [Request("get_level_comments")]
    private byte[] GetLevelComments(MessageData body)
    {
        return Reply(OnlineLevel(body.GetInt()).comments);
    }

    /// <summary>[uid, level id, text] → 0, or 1 for an empty text.</summary>
    [Request("level_comment")]
    private byte[] LevelComment(MessageData body)
    {
        XUserInfoData player = WithId(body.GetInt()).info;
        Level l = OnlineLevel(body.GetInt());
        string text = body.GetString();
        if (text.Trim() == "")
        {
            return Status(1);
        }
        l.comments.Add(new XLevelCommentVo { uid = player.id, head = player.head, username = player.username, text = text, createTime = Today });
        RecordOf(player.id).comments++;
        return Status(0);
    }

    /// <summary>level id → each player's best time, fastest first.</summary>
    [Request("get_level_records")]
    private byte[] GetLevelRecords(MessageData body)
    {
        return Reply(Records(OnlineLevel(body.GetInt())).Select(p => { XUserInfoData o = Owner(p[0]); return new XLevelRecordVo { uid = o.id, head = o.head, username = o.username, playTime = p[1] }; }).ToList());
    }

    /// <summary>[uid, level id]: adds or removes the player in one of the level's lists → 0, or 1 when it was so already or
    /// the level is the player's own.</summary>
    private byte[] Mark(MessageData body, Func<Level, List<int>> of, bool add)
    {
        int uid = body.GetInt();
        Level l = OnlineLevel(body.GetInt());
        List<int> list = of(l);
        if (l.uid == uid || list.Contains(uid) == add)
        {
            return Status(1);
        }
        if (add)
        {
            list.Add(uid);
        }
        else
        {
            list.Remove(uid);
        }
        return Status(0);
    }

    [Request("player_thumbs_up")]
    private byte[] PlayerThumbsUp(MessageData body)
    {
        byte[] reply = Mark(body, l => l.praises, true);
        body.InitCursor();
        if (reply.SequenceEqual(Status(0)))
        {
            RecordOf(body.GetInt()).praises++;
        }
        return reply;
    }

    [Request("collect_level")]
    private byte[] CollectOnlineLevel(MessageData body)
    {
        if (body.ToDataBytes().Length == 12)
        {
            return CollectOrGiveBack(body);
        }
        return Mark(body, l => l.collects, true);
    }

    [Request("cancel_collect_level")]
    private byte[] CancelCollectLevel(MessageData body)
    {
        return Mark(body, l => l.collects, false);
    }

    /// <summary>[uid, level id, "difficulty,type"]: a player tags a level once; the level shows the latest tags.</summary>
    [Request("add_level_label")]
    private byte[] AddLevelLabel(MessageData body)
    {
        byte[] reply = Mark(body, l => l.labelled, true);
        string label = body.GetString();
        body.InitCursor();
        body.GetInt();
        if (reply.SequenceEqual(Status(0)))
        {
            OnlineLevel(body.GetInt()).label = label;
        }
        return reply;
    }
}
