// The game-server stand-in's part for the older main-menu screens: the levels players upload (kept with their file,
// likes, plays, jackpot and comments; the file is served at level_file?N), the all-levels list, the rank boards,
// the advanced challenge mode and its fees, the social feed (follows, posts and their replies, collected levels),
// player profiles, name and avatar, feedback, after-level comments.
using System;
using System.Collections.Generic;
using System.Linq;

public sealed partial class GameServer
{
    private sealed partial class State
    {
        public List<StoredLevel> levels = new List<StoredLevel>();
        public List<Post> posts = new List<Post>();
        public List<Play> plays = new List<Play>();
        public List<int[]> follows = new List<int[]>();//[follower, followed]
        public List<BugTextVo> bugTexts = new List<BugTextVo>();
        public int lastId;
    }

    private sealed class StoredLevel
    {
        public int id, uid, jackpot, praise, tread;
        public string uuid, name;
        public DateTime time;
        public byte[] file;
        public bool claimed;//the author took the jackpot
        public List<int> collectors = new List<int>();
        public List<Note> comments = new List<Note>();
    }

    /// <summary>A comment on a level or a reply to a post.</summary>
    private sealed class Note
    {
        public int uid;
        public string text;
        public DateTime time;
    }

    /// <summary>A post in the feed: a level its author uploaded (lid), or a text.</summary>
    private sealed class Post
    {
        public int id, uid, lid;
        public string text;
        public DateTime time;
        public List<Note> replies = new List<Note>();
    }

    private sealed class Play
    {
        public int uid, lid;
        public DateTime time;
    }

    private const int PageSize = 8;

    private int NextId()
    {
        return ++state.lastId;
    }

    private StoredLevel LevelWithId(int id)
    {
        return state.levels.Find(l => l.id == id) ?? throw new Refused(404, "No such level");
    }

    private static string Time(DateTime time)
    {
        return time.ToString("yyyy-MM-dd HH:mm");
    }

    private static string Avatar(Account account)
    {
        return account.info.head.Split(',')[0];
    }

    private int PlayCount(StoredLevel level)
    {
        return state.plays.Count(p => p.lid == level.id);
    }

    private bool Follows(int follower, int followed)
    {
        return state.follows.Exists(f => f[0] == follower && f[1] == followed);
    }

    /// <summary>A level as the list screens read it (XUserLevelVo), seen by the player viewer.</summary>
    private XUserLevelVo LevelRow(StoredLevel level, int viewer)
    {
        Account author = WithId(level.uid);
        return new XUserLevelVo
        {
            uid = level.uid, head = Avatar(author), userName = author.info.username, levelId = level.id, levelName = level.name,
            levelScreenshotUrl = "", levelLabel = "", levelUrl = Url + "level_file?" + level.id, levelPraiseNum = level.praise,
            levelCommentNum = level.comments.Count, levelMoneyoneNum = level.jackpot, levelChanllengeNum = PlayCount(level),
            levelPassedNum = 0, isPassed = 0, isPraise = 0, isComment = level.comments.Exists(c => c.uid == viewer) ? 1 : 0,
            updateTime = Time(level.time)
        };
    }

    private List<XUserLevelVo> LevelRows(IEnumerable<StoredLevel> levels, int viewer)
    {
        return levels.Select(l => LevelRow(l, viewer)).ToList();
    }

    /// <summary>A post as the feed reads it (LevelDynamicsVo); a text post carries its text as the level name.</summary>
    private LevelDynamicsVo PostRow(Post post)
    {
        Account author = WithId(post.uid);
        StoredLevel level = state.levels.Find(l => l.id == post.lid);
        return new LevelDynamicsVo
        {
            isIndex = post.id, lid = post.lid, headid = Avatar(author), name = author.info.username,
            levelName = level?.name ?? post.text, levelurl = level == null ? "" : Url + "level_file?" + level.id,
            jackpot = level?.jackpot ?? 0, playedcount = level == null ? 0 : PlayCount(level), praise = level?.praise ?? 0,
            textNum = post.replies.Count, createTime = Time(post.time)
        };
    }

    /// <summary>A level on a profile or in a collection, as the feed's rows read it.</summary>
    private LevelDynamicsVo LevelPostRow(StoredLevel level)
    {
        Post post = state.posts.Find(p => p.lid == level.id) ?? new Post { uid = level.uid, lid = level.id, time = level.time };
        return PostRow(post);
    }

    private CommentDyLVo NoteRow(Note note)
    {
        Account author = WithId(note.uid);
        return new CommentDyLVo { avatar = Avatar(author), name = author.info.username, createTime = Time(note.time), commentText = note.text };
    }

    /// <summary>(query) id: the level's file, as it was uploaded.</summary>
    [Request("level_file")]
    private byte[] LevelFile(MessageData body)
    {
        return LevelWithId(int.Parse(query.TrimStart('?'))).file;
    }

    /// <summary>UpLoadLevle → "2101" when the player uploaded that level already, "2102" when the gold does not cover
    /// the jackpot, else "0": the jackpot is paid from the player's gold and the level is posted to the feed.</summary>
    [Request("upload_level")]
    private byte[] UploadLevel(MessageData body)
    {
        var upload = new UpLoadLevle();
        body.Pakcet2Object(upload);
        Account account = WithId(upload.uid);
        if (state.levels.Exists(l => l.uid == upload.uid && l.uuid == upload.LUUID))
        {
            return Reply("2101");
        }
        if (account.info.money_one < upload.jackpot)
        {
            return Reply("2102");
        }
        account.info.money_one -= upload.jackpot;
        var level = new StoredLevel { id = NextId(), uid = upload.uid, uuid = upload.LUUID, name = upload.LName, jackpot = upload.jackpot, file = upload.mapbytes.ToArray(), time = DateTime.Now };
        state.levels.Add(level);
        state.posts.Add(new Post { id = NextId(), uid = level.uid, lid = level.id, text = "", time = level.time });
        return Reply("0");
    }

    /// <summary>[uid, tab, page] → XUserLevelVo list: tab 0 the player's levels, else every level, newest first, a page
    /// of eight.</summary>
    [Request("get_allevel")]
    private byte[] GetAllLevels(MessageData body)
    {
        int uid = body.GetInt(), tab = body.GetInt(), page = body.GetInt();
        IEnumerable<StoredLevel> levels = state.levels.Where(l => tab != 0 || l.uid == uid).OrderByDescending(l => l.id);
        return Reply(LevelRows(levels.Skip((page - 1) * PageSize).Take(PageSize), uid));
    }

    /// <summary>[uid, level, 1, jackpot] → 0: the author sets the level's jackpot.</summary>
    [Request("update_level_jackpot")]
    private byte[] UpdateLevelJackpot(MessageData body)
    {
        int uid = body.GetInt();
        StoredLevel level = LevelWithId(body.GetInt());
        body.GetInt();
        if (level.uid != uid)
        {
            throw new Refused(403, "Not your level");
        }
        level.jackpot = body.GetInt();
        return Reply(0);
    }

    /// <summary>[uid, level, tab] → 0 when the author's level was deleted, 1 when it is not the player's.</summary>
    [Request("delete_level")]
    private byte[] DeleteLevel(MessageData body)
    {
        int uid = body.GetInt();
        StoredLevel level = LevelWithId(body.GetInt());
        if (level.uid != uid)
        {
            return Reply(1);
        }
        state.levels.Remove(level);
        state.posts.RemoveAll(p => p.lid == level.id);
        return Reply(0);
    }

    /// <summary>uid → one (empty) GameLevel for each level the player uploaded.</summary>
    [Request("mine_levels")]
    private byte[] MineLevels(MessageData body)
    {
        int uid = body.GetInt();
        return Reply(state.levels.Where(l => l.uid == uid).Select(l => new HEngine.GameLevel()).ToList());
    }

    /// <summary>uid (the sign-in's XUserInfo id) → XUserLevelVo list of the player's uploaded levels.</summary>
    [Request("player_uploadchallenge_levellist")]
    private byte[] PlayerUploadedLevels(MessageData body)
    {
        int uid = body.GetInt();
        return Reply(LevelRows(state.levels.Where(l => l.uid == uid), uid));
    }

    /// <summary>State of an uploaded level's jackpot: 0 nobody played it yet, 1 the author may take it, 2 taken.</summary>
    private int JackpotState(StoredLevel level)
    {
        return level.claimed ? 2 : PlayCount(level) > 0 ? 1 : 0;
    }

    /// <summary>[uid, level] → LevelDetail.</summary>
    [Request("level_detail")]
    private byte[] LevelDetails(MessageData body)
    {
        body.GetInt();
        StoredLevel level = LevelWithId(body.GetInt());
        return Reply(new LevelDetail
        {
            praise = level.praise, tread = level.tread, jackpot = level.jackpot, playLevelNum = PlayCount(level),
            state = JackpotState(level), list = level.comments.Select(NoteRow).ToList()
        });
    }

    /// <summary>[uid, level] → 0: the author takes the share of the jackpot the likes earn (at least a tenth).</summary>
    [Request("player_getgold")]
    private byte[] PlayerGetGold(MessageData body)
    {
        Account account = WithId(body.GetInt());
        StoredLevel level = LevelWithId(body.GetInt());
        if (level.uid != account.info.id || JackpotState(level) != 1)
        {
            throw new Refused(403, "Nothing to take");
        }
        float votes = level.praise + level.tread;
        account.info.money_one += (int)(Math.Max(votes == 0 ? 0 : level.praise / votes, 0.1f) * level.jackpot);
        level.claimed = true;
        return Reply(0);
    }

    /// <summary>uid → Daytask2 (n: the levels the player started today; list: the rewards at 5, 10 and 20, 0 = not taken).</summary>
    [Request("progress")]
    private byte[] Progress(MessageData body)
    {
        int uid = body.GetInt();
        var reply = new MessageData();
        reply.AddInt(state.plays.Count(p => p.uid == uid && p.time.Date == DateTime.Today));
        reply.AddShort(3);
        foreach (int key in new[] { 5, 10, 20 })
        {
            reply.AddInt(key);
            reply.AddInt(0);
        }
        return reply.ToDataBytes();
    }

    /// <summary>→ MoneyData list: each player's gold.</summary>
    [Request("get_money_list")]
    private byte[] GetMoneyList(MessageData body)
    {
        return Reply(accounts.Select(a => new MoneyData { id = a.info.id, moneyNum = a.info.money_one }).ToList());
    }

    /// <summary>Designers ranked by the likes of their levels among those given.</summary>
    private List<UserPriseVO> Designers(IEnumerable<StoredLevel> levels, Func<List<StoredLevel>, int> score)
    {
        return levels.GroupBy(l => l.uid).Select(g => g.ToList()).OrderByDescending(score).Select(g => new UserPriseVO
        {
            userId = g[0].uid, userNikename = WithId(g[0].uid).info.username, gameName = "", gamePraise = g.Sum(l => l.praise) + "",
            gameTread = g.Sum(l => l.tread) + "", levelNum = g.Count
        }).ToList();
    }

    private RankList Ranks()
    {
        List<StoredLevel> week = state.levels.Where(l => l.time > DateTime.Now.AddDays(-7)).ToList();
        return new RankList
        {
            listweek = Designers(week, g => g.Sum(l => l.praise)),
            listconstructor = Designers(week, g => g.Count),
            listhistory = Designers(state.levels, g => g.Sum(l => l.praise)),
            listrist = state.levels.OrderByDescending(l => l.praise).Select(l => new UserPriseVO
            {
                userId = l.uid, userNikename = WithId(l.uid).info.username, gameName = l.name, gamePraise = l.praise + "",
                gameTread = l.tread + "", levelNum = 1
            }).ToList()
        };
    }

    /// <summary>→ RankList: this week's designers by likes and by levels made, all-time designers, all-time levels.</summary>
    [Request("get_rank_list")]
    private byte[] GetRankList(MessageData body)
    {
        return Reply(Ranks());
    }

    /// <summary>[board (1 week designers, 2 week makers, 4 all-time designers, 3 all-time levels), text] → the board's
    /// rows whose player (or level) name holds the text.</summary>
    [Request("search_user")]
    private byte[] SearchUser(MessageData body)
    {
        int board = body.GetInt();
        string text = body.GetString();
        RankList ranks = Ranks();
        List<UserPriseVO> rows = board == 1 ? ranks.listweek : board == 2 ? ranks.listconstructor : board == 4 ? ranks.listhistory : ranks.listrist;
        return Reply(rows.FindAll(r => r.userNikename.Contains(text) || board == 3 && r.gameName.Contains(text)));
    }

    /// <summary>user id → RankUserLevel list: the player's levels.</summary>
    [Request("get_user_levels")]
    private byte[] GetUserLevels(MessageData body)
    {
        int uid = body.GetInt();
        return Reply(state.levels.Where(l => l.uid == uid).Select(l => new RankUserLevel
        {
            gameName = l.name, praiseNum = l.praise, treatNum = l.tread, url = Url + "level_file?" + l.id
        }).ToList());
    }

    /// <summary>type (0 gold, 1 levels made, 2 plays of their levels) → GameUserVo list, the most first.</summary>
    [Request("advance_design_challenge_levelrank")]
    private byte[] AdvanceRank(MessageData body)
    {
        int type = body.GetInt();
        return Reply(accounts.Select(a => new GameUserVo
        {
            id = a.info.id, name = a.info.username, heard = Avatar(a),
            num = type == 0 ? a.info.money_one : type == 1 ? state.levels.Count(l => l.uid == a.info.id) : state.plays.Count(p => state.levels.Exists(l => l.id == p.lid && l.uid == a.info.id))
        }).OrderByDescending(u => u.num).ToList());
    }

    /// <summary>0 (recommended: the most played) or 1 (quality: the most liked) → six XUserLevelVo.</summary>
    [Request("offical_recommendation_levels")]
    private byte[] RecommendedLevels(MessageData body)
    {
        IEnumerable<StoredLevel> levels = body.GetInt() == 0 ? state.levels.OrderByDescending(PlayCount) : state.levels.OrderByDescending(l => l.praise);
        return Reply(LevelRows(levels.Take(6), 0));
    }

    /// <summary>[uid, 0 free / 1 paid (100 gold), filter (0 newest, 1 jackpot, 2 likes, 3 plays, 4 name holds the text),
    /// text] → six levels of other players for the player's challenge set.</summary>
    [Request("get_challenge_level")]
    private byte[] GetChallengeLevels(MessageData body)
    {
        Account account = WithId(body.GetInt());
        int paid = body.GetInt(), filter = body.GetInt();
        string text = body.GetString();
        if (paid == 1)
        {
            if (account.info.money_one < 100)
            {
                throw new Refused(402, "Not enough gold");
            }
            account.info.money_one -= 100;
        }
        IEnumerable<StoredLevel> levels = state.levels.Where(l => l.uid != account.info.id);
        levels = filter == 1 ? levels.OrderByDescending(l => l.jackpot) : filter == 2 ? levels.OrderByDescending(l => l.praise)
            : filter == 3 ? levels.OrderByDescending(PlayCount) : filter == 4 ? levels.Where(l => l.name.Contains(text)) : levels.OrderByDescending(l => l.id);
        return Reply(LevelRows(levels.Take(6), account.info.id));
    }

    /// <summary>[uid, level] → jackpot, likes, dislikes.</summary>
    [Request("check_challengeJackpot_level")]
    private byte[] CheckChallengeJackpot(MessageData body)
    {
        body.GetInt();
        StoredLevel level = LevelWithId(body.GetInt());
        var reply = new MessageData();
        reply.AddInt(level.jackpot);
        reply.AddInt(level.praise);
        reply.AddInt(level.tread);
        return reply.ToDataBytes();
    }

    /// <summary>[uid, level] → 0 when the player paid the fee (a tenth of the jackpot, at most 500 gold) and the play
    /// is counted, 1 when the gold does not cover it.</summary>
    [Request("before_challengeAccounts_level")]
    private byte[] PayLevelFee(MessageData body)
    {
        Account account = WithId(body.GetInt());
        StoredLevel level = LevelWithId(body.GetInt());
        int fee = Math.Clamp(level.jackpot / 10, 0, 500);
        if (account.info.money_one < fee)
        {
            return Reply(1);
        }
        account.info.money_one -= fee;
        state.plays.Add(new Play { uid = account.info.id, lid = level.id, time = DateTime.Now });
        return Reply(0);
    }

    /// <summary>[uid, level] → LevelCommenVo: the comments, likes and whether the player commented (state 2).</summary>
    [Request("get_challenge_comments")]
    private byte[] GetChallengeComments(MessageData body)
    {
        int uid = body.GetInt();
        StoredLevel level = LevelWithId(body.GetInt());
        return Reply(new LevelCommenVo
        {
            state = level.comments.Exists(c => c.uid == uid) ? 2 : 0, praise = level.praise, tread = level.tread,
            comments = level.comments.Select(NoteRow).ToList()
        });
    }

    /// <summary>[uid, level, 2, 0, text]: a comment on the level.</summary>
    [Request("user_challenge_comment")]
    private byte[] UserChallengeComment(MessageData body)
    {
        int uid = WithId(body.GetInt()).info.id;
        StoredLevel level = LevelWithId(body.GetInt());
        body.GetInt();
        body.GetInt();
        level.comments.Add(new Note { uid = uid, text = body.GetString(), time = DateTime.Now });
        return Reply(0);
    }

    /// <summary>[uid, name, avatar] → 0: the player's new name and avatar (a picture frame is kept).</summary>
    [Request("reset_nameAndhead")]
    private byte[] ResetNameAndHead(MessageData body)
    {
        XUserInfoData info = WithId(body.GetInt()).info;
        info.username = body.GetString();
        string[] head = info.head.Split(',');
        head[0] = body.GetString();
        info.head = string.Join(",", head);
        return Reply(0);
    }

    /// <summary>uid → BugTextVo list: what the player sent (and any answer).</summary>
    [Request("get_palyer_bug_text")]
    private byte[] GetBugTexts(MessageData body)
    {
        int uid = body.GetInt();
        return Reply(state.bugTexts.FindAll(b => b.userId == uid));
    }

    /// <summary>[uid, text]: feedback.</summary>
    [Request("palyer_bug_text")]
    private byte[] SendBugText(MessageData body)
    {
        int uid = WithId(body.GetInt()).info.id;
        string now = Time(DateTime.Now);
        state.bugTexts.Add(new BugTextVo { id = NextId(), userId = uid, playerText = body.GetString(), officalText = "", createTime = now, updateTime = now });
        return Reply(0);
    }

    /// <summary>uid → GameUserVo list: the players the player follows.</summary>
    [Request("get_subscripting_player")]
    private byte[] GetFollowed(MessageData body)
    {
        int uid = body.GetInt();
        return Reply(state.follows.Where(f => f[0] == uid).Select(f => WithId(f[1])).Select(a => new GameUserVo { id = a.info.id, name = a.info.username, heard = Avatar(a) }).ToList());
    }

    /// <summary>[0 follow / 1 unfollow, uid, player] → 0.</summary>
    [Request("subscripting_player")]
    private byte[] Follow(MessageData body)
    {
        bool follow = body.GetInt() == 0;
        int uid = WithId(body.GetInt()).info.id, other = WithId(body.GetInt()).info.id;
        state.follows.RemoveAll(f => f[0] == uid && f[1] == other);
        if (follow && uid != other)
        {
            state.follows.Add(new[] { uid, other });
        }
        return Reply(0);
    }

    /// <summary>[all (1: the posts of the player and those followed; 0: the player's own), text only, player] →
    /// LevelDynamicsVo list, newest first.</summary>
    [Request("user_level_dynamics")]
    private byte[] UserLevelDynamics(MessageData body)
    {
        int all = body.GetInt(), textOnly = body.GetInt(), uid = body.GetInt();
        return Reply(state.posts.Where(p => (p.uid == uid || all == 1 && Follows(uid, p.uid)) && (textOnly == 0 || p.lid == 0))
            .OrderByDescending(p => p.id).Select(PostRow).ToList());
    }

    /// <summary>[uid, text] → 0: a text post.</summary>
    [Request("sendDynamics")]
    private byte[] SendPost(MessageData body)
    {
        int uid = WithId(body.GetInt()).info.id;
        state.posts.Add(new Post { id = NextId(), uid = uid, text = body.GetString(), time = DateTime.Now });
        return Reply(0);
    }

    /// <summary>post id → CommentDyLVo list: its replies.</summary>
    [Request("user_level_dynamics_text")]
    private byte[] PostReplies(MessageData body)
    {
        int id = body.GetInt();
        Post post = state.posts.Find(p => p.id == id) ?? throw new Refused(404, "No such post");
        return Reply(post.replies.Select(NoteRow).ToList());
    }

    /// <summary>[post id, uid, text] → 0: a reply to the post.</summary>
    [Request("dynamics_reply")]
    private byte[] ReplyToPost(MessageData body)
    {
        int id = body.GetInt();
        Post post = state.posts.Find(p => p.id == id) ?? throw new Refused(404, "No such post");
        post.replies.Add(new Note { uid = WithId(body.GetInt()).info.id, text = body.GetString(), time = DateTime.Now });
        return Reply(0);
    }

    /// <summary>[0 collect / 1 give back, uid, level] → 0.</summary>
    [Request("collect_level")]
    private byte[] CollectLevel(MessageData body)
    {
        bool collect = body.GetInt() == 0;
        int uid = WithId(body.GetInt()).info.id;
        StoredLevel level = LevelWithId(body.GetInt());
        level.collectors.Remove(uid);
        if (collect)
        {
            level.collectors.Add(uid);
        }
        return Reply(0);
    }

    /// <summary>uid → LevelDynamicsVo list: the levels the player collected.</summary>
    [Request("get_collect_level")]
    private byte[] GetCollectedLevels(MessageData body)
    {
        int uid = body.GetInt();
        return Reply(state.levels.Where(l => l.collectors.Contains(uid)).Select(LevelPostRow).ToList());
    }

    /// <summary>[uid, player (-1: the player)] → UserHomeInfoVo.</summary>
    [Request("user_home")]
    private byte[] UserHome(MessageData body)
    {
        int uid = body.GetInt(), id = body.GetInt();
        Account account = WithId(id == -1 ? uid : id);
        int other = account.info.id;
        return Reply(new UserHomeInfoVo
        {
            userId = other, name = account.info.username, headid = Avatar(account), fansNum = state.follows.Count(f => f[1] == other),
            followNum = state.follows.Count(f => f[0] == other), designNum = state.levels.Count(l => l.uid == other),
            levelpassNum = account.info.levelPassed, isDynamics = Follows(uid, other) ? 0 : 1
        });
    }

    /// <summary>player → LevelDynamicsVo list: the levels the player made.</summary>
    [Request("user_home_level")]
    private byte[] UserHomeLevels(MessageData body)
    {
        int uid = body.GetInt();
        return Reply(state.levels.Where(l => l.uid == uid).Select(LevelPostRow).ToList());
    }
}
