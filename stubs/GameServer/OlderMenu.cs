// The game-server stand-in's part for the older main-menu screens, on the levels, follows, feedback and goods the
// main menu's parts keep (MainMenu.cs, MainMenuPlayers.cs): the all-levels list, an uploaded level's jackpot and its
// claim, the rank boards, the advanced challenge mode and its fees, the social feed (the players' levels and their
// text posts, with replies), collected levels, profiles, name and avatar, feedback, after-level comments and the
// older achievements (their rewards go to the mailbox).
using System;
using System.Collections.Generic;
using System.Linq;

public sealed partial class GameServer
{
    private sealed partial class State
    {
        public List<Post> posts = new List<Post>();//the text posts
        public List<Post> replies = new List<Post>();//replies to posts, by the post's id
        public List<int[]> treads = new List<int[]>();//[uid, level]: a dislike
        public List<int> jackpotsTaken = new List<int>();//levels whose author took the jackpot
        public List<int[]> oldAchievements = new List<int[]>();//[uid, achievement]: claimed
    }

    /// <summary>A text post (id below 0), or a reply to a post (id the post's).</summary>
    private sealed class Post
    {
        public int id, uid;
        public string text, time;
    }

    private int Treads(Level l) => state.treads.Count(t => t[1] == l.id);

    private string LevelUrl(Level l) => Url + "level_data?" + l.id;

    private static string Avatar(XUserInfoData player) => player.head.Split(',')[0];

    private CommentDyLVo CommentRow(int uid, string text, string time)
    {
        XUserInfoData author = WithId(uid).info;
        return new CommentDyLVo { avatar = Avatar(author), name = author.username, createTime = time, commentText = text };
    }

    private List<CommentDyLVo> Comments(Level l) => l.comments.Select(c => CommentRow(c.uid, c.text, c.createTime)).ToList();

    /// <summary>A level as the feed, profile and collection rows read it; its post id is the level's id.</summary>
    private LevelDynamicsVo LevelPost(Level l)
    {
        XUserInfoData author = WithId(l.uid).info;
        return new LevelDynamicsVo
        {
            isIndex = l.id, lid = l.id, headid = Avatar(author), name = author.username, levelName = l.name, levelurl = LevelUrl(l),
            jackpot = l.jackpot, playedcount = l.plays.Count, praise = l.praises.Count, textNum = state.replies.Count(r => r.id == l.id), createTime = l.time
        };
    }

    /// <summary>A text post as the feed reads it: its text in the level name, no level.</summary>
    private LevelDynamicsVo TextPost(Post p)
    {
        XUserInfoData author = WithId(p.uid).info;
        return new LevelDynamicsVo
        {
            isIndex = p.id, headid = Avatar(author), name = author.username, levelName = p.text, levelurl = "", createTime = p.time,
            textNum = state.replies.Count(r => r.id == p.id)
        };
    }

    private byte[] LevelPosts(IEnumerable<Level> levels) => Reply(levels.Select(LevelPost).ToList());

    /// <summary>[uid, tab, page] → XUserLevelVo list: tab 0 the player's levels, else every level; newest first, eight a page.</summary>
    [Request("get_allevel")]
    private byte[] GetAllLevels(MessageData body)
    {
        int uid = body.GetInt(), tab = body.GetInt();
        return LevelList(PlayerLevels.Where(l => tab != 0 || l.uid == uid).OrderByDescending(l => l.id), uid, body.GetInt(), 8);
    }

    /// <summary>[uid, level, 1, jackpot] → 0: the author sets the level's jackpot.</summary>
    [Request("update_level_jackpot")]
    private byte[] UpdateLevelJackpot(MessageData body)
    {
        int uid = body.GetInt();
        Level l = OnlineLevel(body.GetInt());
        body.GetInt();
        if (l.uid != uid)
        {
            throw new Refused(403, "Not your level");
        }
        l.jackpot = body.GetInt();
        return Status(0);
    }

    /// <summary>[uid, level, tab] → 0 when the author's level was deleted, 1 when it is not the player's.</summary>
    [Request("delete_level")]
    private byte[] DeleteLevel(MessageData body)
    {
        int uid = body.GetInt();
        Level l = OnlineLevel(body.GetInt());
        return Status(l.uid == uid && state.onlineLevels.Remove(l) ? 0 : 1);
    }

    /// <summary>uid → one (empty) GameLevel for each level the player uploaded.</summary>
    [Request("mine_levels")]
    private byte[] MineLevels(MessageData body)
    {
        int uid = body.GetInt();
        return Reply(PlayerLevels.Where(l => l.uid == uid).Select(l => new HEngine.GameLevel()).ToList());
    }

    /// <summary>uid → XUserLevelVo list of the player's uploaded levels.</summary>
    [Request("player_uploadchallenge_levellist")]
    private byte[] PlayerUploadedLevels(MessageData body)
    {
        int uid = body.GetInt();
        return LevelList(PlayerLevels.Where(l => l.uid == uid), uid);
    }

    /// <summary>An uploaded level's jackpot: 0 nobody played it yet, 1 the author may take it, 2 taken.</summary>
    private int JackpotState(Level l) => state.jackpotsTaken.Contains(l.id) ? 2 : l.plays.Count > 0 ? 1 : 0;

    /// <summary>[uid, level] → LevelDetail.</summary>
    [Request("level_detail")]
    private byte[] LevelDetails(MessageData body)
    {
        body.GetInt();
        Level l = OnlineLevel(body.GetInt());
        return Reply(new LevelDetail { praise = l.praises.Count, tread = Treads(l), jackpot = l.jackpot, playLevelNum = l.plays.Count, state = JackpotState(l), list = Comments(l) });
    }

    /// <summary>[uid, level] → 0: the author takes the share of the jackpot its likes earn (at least a tenth).</summary>
    [Request("player_getgold")]
    private byte[] PlayerGetGold(MessageData body)
    {
        XUserInfoData player = WithId(body.GetInt()).info;
        Level l = OnlineLevel(body.GetInt());
        if (l.uid != player.id || JackpotState(l) != 1)
        {
            throw new Refused(403, "Nothing to take");
        }
        float votes = l.praises.Count + Treads(l);
        player.money_one += (int)(Math.Max(votes == 0 ? 0 : l.praises.Count / votes, 0.1f) * l.jackpot);
        state.jackpotsTaken.Add(l.id);
        return Status(0);
    }

    /// <summary>uid → Daytask2: n the levels the player started today, list the rewards at the client's steps of 5, 10
    /// and 20 levels, each 1 when taken among the day's claims, else 0.</summary>
    [Request("progress")]
    private byte[] Progress(MessageData body)
    {
        PlayerRecord p = RecordOf(body.GetInt());
        var reply = new MessageData();
        reply.AddInt(p.challenges);
        reply.AddShort(3);
        foreach (int key in new[] { 5, 10, 20 })
        {
            reply.AddInt(key);
            reply.AddInt(p.tasks.Contains(key) ? 1 : 0);
        }
        return reply.ToDataBytes();
    }

    /// <summary>→ MoneyData list: each player's gold.</summary>
    [Request("get_money_list")]
    private byte[] GetMoneyList(MessageData body)
    {
        return Reply(accounts.Select(a => new MoneyData { id = a.info.id, moneyNum = a.info.money_one }).ToList());
    }

    /// <summary>The designers of the levels given, by the score of their levels.</summary>
    private List<UserPriseVO> Designers(IEnumerable<Level> levels, Func<List<Level>, int> score)
    {
        return levels.GroupBy(l => l.uid).Select(g => g.ToList()).OrderByDescending(score).Select(g => new UserPriseVO
        {
            userId = g[0].uid, userNikename = WithId(g[0].uid).info.username, gameName = "", gamePraise = g.Sum(l => l.praises.Count) + "",
            gameTread = g.Sum(Treads) + "", levelNum = g.Count
        }).ToList();
    }

    private RankList Ranks()
    {
        List<Level> week = PlayerLevels.Where(l => DateTime.Parse(l.time) > DateTime.Today.AddDays(-7)).ToList();
        return new RankList
        {
            listweek = Designers(week, g => g.Sum(l => l.praises.Count)),
            listconstructor = Designers(week, g => g.Count),
            listhistory = Designers(PlayerLevels, g => g.Sum(l => l.praises.Count)),
            listrist = PlayerLevels.OrderByDescending(l => l.praises.Count).Select(l => new UserPriseVO
            {
                userId = l.uid, userNikename = WithId(l.uid).info.username, gameName = l.name, gamePraise = l.praises.Count + "", gameTread = Treads(l) + "", levelNum = 1
            }).ToList()
        };
    }

    /// <summary>→ RankList: this week's designers by likes and by levels made, all-time designers, all-time levels.</summary>
    [Request("get_rank_list")]
    private byte[] GetRankList(MessageData body)
    {
        return Reply(Ranks());
    }

    /// <summary>[board (1 week designers, 2 week makers, 4 all-time designers, 3 all-time levels), text] → the board's rows
    /// whose player (or level) name holds the text.</summary>
    [Request("search_user")]
    private byte[] SearchUser(MessageData body)
    {
        int board = body.GetInt();
        string text = body.GetString();
        RankList ranks = Ranks();
        List<UserPriseVO> rows = board == 1 ? ranks.listweek : board == 2 ? ranks.listconstructor : board == 4 ? ranks.listhistory : ranks.listrist;
        return Reply(rows.FindAll(r => r.userNikename.Contains(text) || board == 3 && r.gameName.Contains(text)));
    }

    /// <summary>player → RankUserLevel list: the player's levels.</summary>
    [Request("get_user_levels")]
    private byte[] GetUserLevels(MessageData body)
    {
        int uid = body.GetInt();
        return Reply(PlayerLevels.Where(l => l.uid == uid).Select(l => new RankUserLevel { gameName = l.name, praiseNum = l.praises.Count, treatNum = Treads(l), url = LevelUrl(l) }).ToList());
    }

    /// <summary>board (0 gold, 1 levels made, 2 plays of their levels) → GameUserVo list, the most first.</summary>
    [Request("advance_design_challenge_levelrank")]
    private byte[] AdvanceRank(MessageData body)
    {
        int board = body.GetInt();
        return Reply(accounts.Select(a => a.info).Select(p => new GameUserVo
        {
            id = p.id, name = p.username, heard = Avatar(p),
            num = board == 0 ? p.money_one : PlayerLevels.Where(l => l.uid == p.id).Sum(l => board == 1 ? 1 : l.plays.Count)
        }).OrderByDescending(u => u.num).ToList());
    }

    /// <summary>0 (recommended: the most played) or 1 (quality: the most liked) → six XUserLevelVo.</summary>
    [Request("offical_recommendation_levels")]
    private byte[] RecommendedLevels(MessageData body)
    {
        bool quality = body.GetInt() == 1;
        return LevelList(PlayerLevels.OrderByDescending(l => quality ? l.praises.Count : l.plays.Count).ThenByDescending(l => l.id), 0, 1, 6);
    }

    /// <summary>[uid, 0 free / 1 paid (100 gold), filter (0 newest, 1 jackpot, 2 likes, 3 plays, 4 the name holds the
    /// text), text] → six levels of other players, the player's challenge set.</summary>
    [Request("get_challenge_level")]
    private byte[] GetChallengeLevels(MessageData body)
    {
        XUserInfoData player = WithId(body.GetInt()).info;
        bool paid = body.GetInt() == 1;
        int filter = body.GetInt();
        string text = body.GetString();
        if (paid && player.money_one < 100)
        {
            throw new Refused(402, "Not enough gold");
        }
        player.money_one -= paid ? 100 : 0;
        IEnumerable<Level> levels = PlayerLevels.Where(l => l.uid != player.id && (filter != 4 || l.name.Contains(text))).OrderByDescending(l => l.id);
        levels = filter == 1 ? levels.OrderByDescending(l => l.jackpot) : filter == 2 ? levels.OrderByDescending(l => l.praises.Count) : filter == 3 ? levels.OrderByDescending(l => l.plays.Count) : levels;
        return LevelList(levels, player.id, 1, 6);
    }

    /// <summary>[uid, level] → jackpot, likes, dislikes.</summary>
    [Request("check_challengeJackpot_level")]
    private byte[] CheckChallengeJackpot(MessageData body)
    {
        body.GetInt();
        Level l = OnlineLevel(body.GetInt());
        var reply = new MessageData();
        reply.AddInt(l.jackpot);
        reply.AddInt(l.praises.Count);
        reply.AddInt(Treads(l));
        return reply.ToDataBytes();
    }

    /// <summary>[uid, level] → 0 when the player paid the fee (a tenth of the jackpot, at most 500 gold) and the play is
    /// counted, 1 when the gold does not cover it.</summary>
    [Request("before_challengeAccounts_level")]
    private byte[] PayLevelFee(MessageData body)
    {
        XUserInfoData player = WithId(body.GetInt()).info;
        Level l = OnlineLevel(body.GetInt());
        int fee = Math.Clamp(l.jackpot / 10, 0, 500);
        if (player.money_one < fee)
        {
            return Status(1);
        }
        player.money_one -= fee;
        l.plays.Add(new[] { player.id, ++state.playCount });
        RecordOf(player.id).challenges++;
        return Status(0);
    }

    /// <summary>[uid, level] → LevelCommenVo: the comments, likes and dislikes, and whether the player commented (state 2).</summary>
    [Request("get_challenge_comments")]
    private byte[] GetChallengeComments(MessageData body)
    {
        int uid = body.GetInt();
        Level l = OnlineLevel(body.GetInt());
        return Reply(new LevelCommenVo { state = l.comments.Exists(c => c.uid == uid) ? 2 : 0, praise = l.praises.Count, tread = Treads(l), comments = Comments(l) });
    }

    /// <summary>[uid, level, 2, 0, text] → 0: a comment on the level.</summary>
    [Request("user_challenge_comment")]
    private byte[] UserChallengeComment(MessageData body)
    {
        XUserInfoData player = WithId(body.GetInt()).info;
        Level l = OnlineLevel(body.GetInt());
        body.GetInt();
        body.GetInt();
        l.comments.Add(new XLevelCommentVo { uid = player.id, head = player.head, username = player.username, text = body.GetString(), createTime = Today });
        RecordOf(player.id).comments++;
        return Status(0);
    }

    /// <summary>[uid, name, avatar] → 0: the player's new name and avatar (a picture frame is kept).</summary>
    [Request("reset_nameAndhead")]
    private byte[] ResetNameAndHead(MessageData body)
    {
        XUserInfoData player = WithId(body.GetInt()).info;
        player.username = body.GetString();
        string[] head = player.head.Split(',');
        head[0] = body.GetString();
        player.head = string.Join(",", head);
        return Status(0);
    }

    /// <summary>[uid, text] → 0: feedback, into the player's feedback thread.</summary>
    [Request("palyer_bug_text")]
    private byte[] SendBugText(MessageData body)
    {
        int uid = WithId(body.GetInt()).info.id;
        state.feedbackThread.Add(new XFeedback { id = state.feedbackThread.Count + 1, userId = uid, playerText = body.GetString(), officalText = "", createTime = Today, updateTime = Today });
        return Status(0);
    }

    /// <summary>uid → GameUserVo list: the players the player follows.</summary>
    [Request("get_subscripting_player")]
    private byte[] GetFollowed(MessageData body)
    {
        int uid = body.GetInt();
        return Reply(state.following.Where(f => f[0] == uid).Select(f => WithId(f[1]).info).Select(p => new GameUserVo { id = p.id, name = p.username, heard = Avatar(p) }).ToList());
    }

    /// <summary>[0 follow / 1 unfollow, uid, player] → 0.</summary>
    [Request("subscripting_player")]
    private byte[] Follow(MessageData body)
    {
        bool follow = body.GetInt() == 0;
        int uid = WithId(body.GetInt()).info.id, other = WithId(body.GetInt()).info.id;
        state.following.RemoveAll(f => f[0] == uid && f[1] == other);
        if (follow && uid != other)
        {
            state.following.Add(new[] { uid, other });
        }
        return Status(0);
    }

    /// <summary>[all (1: the player's posts and those of the players followed; 0: the player's own), text posts only,
    /// player] → LevelDynamicsVo list: the levels they uploaded and their text posts, newest first.</summary>
    [Request("user_level_dynamics")]
    private byte[] UserLevelDynamics(MessageData body)
    {
        bool all = body.GetInt() == 1, textOnly = body.GetInt() == 1;
        int uid = body.GetInt();
        Func<int, bool> shown = author => author == uid || all && state.following.Exists(f => f[0] == uid && f[1] == author);
        IEnumerable<LevelDynamicsVo> posts = state.posts.Where(p => shown(p.uid)).Select(TextPost);
        if (!textOnly)
        {
            posts = posts.Concat(PlayerLevels.Where(l => shown(l.uid)).Select(LevelPost));
        }
        return Reply(posts.OrderByDescending(p => p.createTime).ToList());
    }

    /// <summary>[uid, text] → 0: a text post.</summary>
    [Request("sendDynamics")]
    private byte[] SendPost(MessageData body)
    {
        int uid = WithId(body.GetInt()).info.id;
        state.posts.Add(new Post { id = -1 - state.posts.Count, uid = uid, text = body.GetString(), time = Today });
        return Status(0);
    }

    /// <summary>post id → CommentDyLVo list: its replies.</summary>
    [Request("user_level_dynamics_text")]
    private byte[] PostReplies(MessageData body)
    {
        int id = body.GetInt();
        return Reply(state.replies.Where(r => r.id == id).Select(r => CommentRow(r.uid, r.text, r.time)).ToList());
    }

    /// <summary>[post id, uid, text] → 0: a reply to the post.</summary>
    [Request("dynamics_reply")]
    private byte[] ReplyToPost(MessageData body)
    {
        int id = body.GetInt();
        if (!state.posts.Exists(p => p.id == id) && !PlayerLevels.Any(l => l.id == id))
        {
            throw new Refused(404, "No such post");
        }
        state.replies.Add(new Post { id = id, uid = WithId(body.GetInt()).info.id, text = body.GetString(), time = Today });
        return Status(0);
    }

    /// <summary>The older feed's collect: [0 collect / 1 give back, uid, level] → 0.</summary>
    private byte[] CollectOrGiveBack(MessageData body)
    {
        bool collect = body.GetInt() == 0;
        int uid = WithId(body.GetInt()).info.id;
        Level l = OnlineLevel(body.GetInt());
        l.collects.Remove(uid);
        if (collect)
        {
            l.collects.Add(uid);
        }
        return Status(0);
    }

    /// <summary>uid → LevelDynamicsVo list: the levels the player collected.</summary>
    [Request("get_collect_level")]
    private byte[] GetCollectedLevels(MessageData body)
    {
        int uid = body.GetInt();
        return LevelPosts(PlayerLevels.Where(l => l.collects.Contains(uid)));
    }

    /// <summary>[uid, player (-1: the player)] → UserHomeInfoVo.</summary>
    [Request("user_home")]
    private byte[] UserHome(MessageData body)
    {
        int uid = body.GetInt(), id = body.GetInt();
        XUserInfoData player = Counted(id == -1 ? uid : id);
        return Reply(new UserHomeInfoVo
        {
            userId = player.id, name = player.username, headid = Avatar(player), fansNum = player.fanNum, followNum = player.subscribeNum,
            designNum = player.uploadNum, levelpassNum = player.levelPassed, isDynamics = state.following.Exists(f => f[0] == uid && f[1] == player.id) ? 0 : 1
        });
    }

    /// <summary>player → LevelDynamicsVo list: the levels the player made.</summary>
    [Request("user_home_level")]
    private byte[] UserHomeLevels(MessageData body)
    {
        int uid = body.GetInt();
        return LevelPosts(PlayerLevels.Where(l => l.uid == uid).OrderByDescending(l => l.id));
    }

    /// <summary>What a player did toward an older achievement: 1 levels uploaded, 2 levels passed, 3 likes of the player's levels.</summary>
    private int OldAchievementPlan(int uid, string id)
    {
        XUserInfoData player = Counted(uid);
        return id == "1" ? player.uploadNum : id == "2" ? player.levelPassed : player.praiseNum;
    }

    /// <summary>uid → NetAchevement list: each achievement of the table, the player's progress and whether it was claimed.</summary>
    [Request("achevement")]
    private byte[] OldAchievements(MessageData body)
    {
        int uid = body.GetInt();
        return Reply(Table<AchievementInfo>().Select(a => new NetAchevement
        {
            achId = int.Parse(a.achID), plan = OldAchievementPlan(uid, a.achID), state = state.oldAchievements.Exists(c => c[0] == uid && c[1] == int.Parse(a.achID)) ? 1 : 0
        }).ToList());
    }

    /// <summary>[uid, achievement] → 1, its rewards sent to the player's mailbox; 0 when it is not there to claim.</summary>
    [Request("get_achevement_reward")]
    private byte[] OldAchievementReward(MessageData body)
    {
        int uid = body.GetInt(), id = body.GetInt();
        AchievementInfo a = Table<AchievementInfo>().Find(v => v.achID == id + "");
        if (a == null || state.oldAchievements.Exists(c => c[0] == uid && c[1] == id) || OldAchievementPlan(uid, a.achID) < a.condition)
        {
            return Status(0);
        }
        state.oldAchievements.Add(new[] { uid, id });
        foreach (AchievementReward r in a.reward)
        {
            Mail(uid, "成就奖励", a.description, int.Parse(r.itemID), r.num);
        }
        return Status(1);
    }

    /// <summary>The id of the next level uploaded.</summary>
    private int NextLevelId() => PlayerLevels.Select(l => l.id).DefaultIfEmpty(1000).Max() + 1;

    /// <summary>The older upload (UpLoadLevle, answered by a status text): "2101" when the player uploaded that level
    /// already, "2102" when the gold does not cover the jackpot, else "0". Null when the body is the newer upload.</summary>
    private byte[] OlderUpload(MessageData body)
    {
        var upload = new UpLoadLevle();
        int length = body.ToDataBytes().Length;
        try
        {
            body.Pakcet2Object(upload);
        }
        catch (Exception e) when (e is MessageParserException || e is IndexOutOfRangeException || e is ArgumentException)
        {
            upload = null;
        }
        if (upload == null || body.ToDataBytes().Length != length || !accounts.Exists(a => a.info.id == upload.uid))
        {
            body.InitCursor();
            return null;
        }
        XUserInfoData player = WithId(upload.uid).info;
        if (PlayerLevels.Any(l => l.uid == player.id && l.luuid == upload.LUUID))
        {
            return Reply("2101");
        }
        if (player.money_one < upload.jackpot || upload.mapbytes.Count == 0)
        {
            return Reply("2102");
        }
        player.money_one -= upload.jackpot;
        state.onlineLevels.Add(new Level { id = NextLevelId(), uid = player.id, jackpot = upload.jackpot, name = upload.LName, describe = "", label = "-1,-1", luuid = upload.LUUID, time = Today, map = upload.mapbytes.ToArray() });
        RecordOf(player.id).uploads++;
        return Reply("0");
    }
}
