// The game-server stand-in's part for the main menu's screens (Canvas_newMain), players: profiles and follows,
// name/intro/avatar changes, achievements, the seven-day sign-in and daily tasks, leaderboards, mail, feedback,
// the shop and the goods a player owns.
using System;
using System.Collections.Generic;
using System.Linq;

public sealed partial class GameServer
{
    /// <summary>Works out a player's counts from what the server holds, into the player's record.</summary>
    private XUserInfoData Counted(int uid)
    {
        XUserInfoData info = WithId(uid).info;
        info.subscribeNum = state.following.Count(f => f[0] == uid);
        info.fanNum = state.following.Count(f => f[1] == uid);
        info.praiseNum = PlayerLevels.Where(l => l.uid == uid).Sum(l => l.praises.Count);
        info.chanllangeNUm = state.onlineLevels.Sum(l => l.plays.Count(p => p[0] == uid));
        info.levelPassed = state.onlineLevels.Count(l => Passed(l, uid));
        info.uploadNum = PlayerLevels.Count(l => l.uid == uid);
        info.chanllageGrade = info.levelPassed;
        info.uploadGrade = info.uploadNum;
        return info;
    }

    /// <summary>[player, viewer (-1: the player)] → XUserInfoData, isSub telling whether the viewer follows the player.</summary>
    [Request("get_design_info")]
    private byte[] GetDesignInfo(MessageData body)
    {
        int uid = body.GetInt(), viewer = body.GetInt();
        XUserInfoData info = Counted(uid);
        info.isSub = state.following.Exists(f => f[0] == viewer && f[1] == uid) ? 1 : 0;
        byte[] reply = Reply(info);
        info.isSub = 0;
        return reply;
    }

    /// <summary>[me, player] → 0, or 1 for myself or one I follow already.</summary>
    [Request("subscribe_player")]
    private byte[] SubscribePlayer(MessageData body)
    {
        int me = body.GetInt(), uid = body.GetInt();
        WithId(me);
        WithId(uid);
        if (me == uid || state.following.Exists(f => f[0] == me && f[1] == uid))
        {
            return Status(1);
        }
        state.following.Add(new[] { me, uid });
        return Status(0);
    }

    /// <summary>[me, player] → 0, or 1 when I did not follow the player.</summary>
    [Request("cancel_subscribing_player")]
    private byte[] CancelSubscribingPlayer(MessageData body)
    {
        int me = body.GetInt(), uid = body.GetInt();
        return Status(state.following.RemoveAll(f => f[0] == me && f[1] == uid) > 0 ? 0 : 1);
    }

    /// <summary>uid → the players followed (XPlayerVo).</summary>
    [Request("get_subscribe_players")]
    private byte[] GetSubscribePlayers(MessageData body)
    {
        int uid = body.GetInt();
        return Reply(state.following.Where(f => f[0] == uid).Select(f => WithId(f[1]).info).Select(i => new XPlayerVo { uid = i.id, head = i.head, username = i.username }).ToList());
    }

    /// <summary>[uid, name, "avatar,frame", intro] → 0, or 1 for an empty name.</summary>
    [Request("reset_UserName_Or_Head")]
    private byte[] ResetUserNameOrHead(MessageData body)
    {
        XUserInfoData info = WithId(body.GetInt()).info;
        string name = body.GetString(), head = body.GetString(), intro = body.GetString();
        if (name.Trim() == "")
        {
            return Status(1);
        }
        info.username = name;
        info.head = head;
        info.playSynopais = intro;
        return Status(0);
    }

    // ---- achievements, sign-in, daily tasks ----

    /// <summary>The counts the achievements of each type (1..6) ask for.</summary>
    private XAchievementUserVo Achievements(int uid)
    {
        PlayerRecord p = RecordOf(uid);
        XUserInfoData info = Counted(uid);
        var vo = new XAchievementUserVo
        {
            oNum = info.levelPassed, cNum = info.chanllangeNUm, uNum = info.uploadNum, gpNum = info.praiseNum,
            pNum = state.onlineLevels.Count(l => l.praises.Contains(uid)), coNum = state.onlineLevels.Sum(l => l.comments.Count(c => c.uid == uid)),
            pointNum = p.achievements.Count, allPointNum = Table<AchievementTables>().Count,
        };
        int[] counts = { 0, vo.oNum, vo.cNum, vo.uNum, vo.gpNum, vo.pNum, vo.coNum };
        vo.list = Table<AchievementTables>().Select(a => new XLabelVo
        {
            labelId = a.id,
            labelNum = p.achievements.Contains(a.id) ? 2 : a.type < counts.Length && counts[a.type] >= a.requirement ? 1 : 0,
        }).ToList();
        return vo;
    }

    /// <summary>uid → XAchievementUserVo: the counts and each achievement's state (0 not reached, 1 to claim, 2 claimed).</summary>
    [Request("get_user_achievement_info")]
    private byte[] GetUserAchievementInfo(MessageData body)
    {
        return Reply(Achievements(body.GetInt()));
    }

    /// <summary>[uid, achievement id] → 0 and the reward, or 1 when it is not there to claim.</summary>
    [Request("receive_achievement_reward")]
    private byte[] ReceiveAchievementReward(MessageData body)
    {
        int uid = body.GetInt(), id = body.GetInt();
        XLabelVo claim = Achievements(uid).list.Find(v => v.labelId == id);
        if (claim == null || claim.labelNum != 1)
        {
            return Status(1);
        }
        AchievementTables a = Table<AchievementTables>().Find(v => v.id == id);
        RecordOf(uid).achievements.Add(id);
        Give(uid, a.rewardGoods, a.rewardNum);
        return Status(0);
    }

    /// <summary>The seven-day sign-in: days signed in a row, negative when signed today; a missed day starts again.</summary>
    private int SignStatus(PlayerRecord p)
    {
        if (p.signDays < 7 && p.signDay != Today && p.signDay != DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd"))
        {
            p.signDays = 0;
        }
        return p.signDay == Today ? -p.signDays : p.signDays;
    }

    /// <summary>uid → the sign-in status (0..6: may sign today; negative: signed today; 7: done).</summary>
    [Request("get_seven_signIn_status")]
    private byte[] GetSevenSignInStatus(MessageData body)
    {
        return Status(SignStatus(RecordOf(body.GetInt())));
    }

    /// <summary>[uid] → 0 and the day's reward, or 1 when signed today or done.</summary>
    [Request("recive_seven_sign_goods")]
    private byte[] ReciveSevenSignGoods(MessageData body)
    {
        int uid = body.GetInt();
        PlayerRecord p = RecordOf(uid);
        int days = SignStatus(p);
        List<ActivityTable> rows = Table<ActivityTable>().Where(a => a.type == 3).OrderBy(a => a.id).ToList();
        if (days < 0 || p.signDay == Today || days >= rows.Count)
        {
            return Status(1);
        }
        Give(uid, rows[days].RewardItemsID, rows[days].RewardNumber);
        p.signDays++;
        p.signDay = Today;
        return Status(0);
    }

    /// <summary>Today's counts and each daily task's state (0 not reached, 1 to claim, 2 claimed).</summary>
    private XEveryDayTaskVo Tasks(int uid)
    {
        PlayerRecord p = RecordOf(uid);
        var vo = new XEveryDayTaskVo { uid = uid, uploadNum = p.uploads, challNum = p.challenges, praiseNum = p.praises, CommentNum = p.comments };
        int[] counts = { vo.uploadNum, vo.challNum, vo.praiseNum, vo.CommentNum };
        vo.list = Table<ActivityTable>().Where(a => a.type == 1 || a.type == 2).Select(a => new XLabelVo
        {
            labelId = a.id,
            labelNum = p.tasks.Contains(a.id) ? 2 : a.type == 1 && a.id - 1001 < counts.Length && counts[a.id - 1001] >= LuaUtils.StringToInt(a.condition) ? 1 : 0,
        }).ToList();
        return vo;
    }

    /// <summary>uid → XEveryDayTaskVo.</summary>
    [Request("get_every_day_task_info")]
    private byte[] GetEveryDayTaskInfo(MessageData body)
    {
        return Reply(Tasks(body.GetInt()));
    }

    /// <summary>[uid, task id] → 0 and the reward, or 1 when it is not there to claim.</summary>
    [Request("recive_every_day_task")]
    private byte[] ReciveEveryDayTask(MessageData body)
    {
        int uid = body.GetInt(), id = body.GetInt();
        XLabelVo task = Tasks(uid).list.Find(v => v.labelId == id);
        if (task == null || task.labelNum != 1)
        {
            return Status(1);
        }
        ActivityTable a = Table<ActivityTable>().Find(v => v.id == id);
        RecordOf(uid).tasks.Add(id);
        Give(uid, a.RewardItemsID, a.RewardNumber);
        return Status(0);
    }

    // ---- leaderboards ----

    /// <summary>A player's score on a board: 0 likes got, 1 levels challenged, 2 fastest passes held, 3 first passes.</summary>
    private int Score(int board, int uid)
    {
        switch (board)
        {
            case 0:
                return PlayerLevels.Where(l => l.uid == uid).Sum(l => l.praises.Count);
            case 1:
                return state.onlineLevels.Count(l => l.plays.Exists(p => p[0] == uid));
            case 2:
                return state.onlineLevels.Count(l => Records(l).FirstOrDefault()?[0] == uid);
            default:
                return state.onlineLevels.Count(l => Passes(l).FirstOrDefault()?[0] == uid);
        }
    }

    /// <summary>[board, uid] → XLevelRankingUserVo: the top ten; the player's own row (rank -1 and score -1 when
    /// unranked) is appended when it is not among them (isContain 1).</summary>
    [Request("m_level_ranking")]
    private byte[] MLevelRanking(MessageData body)
    {
        int board = body.GetInt(), uid = body.GetInt();
        List<XLevelRankingVo> ranked = accounts.Select(a => new { a.info, score = Score(board, a.info.id) }).Where(x => x.score > 0).OrderByDescending(x => x.score)
            .Select((x, i) => new XLevelRankingVo { index = i + 1, uid = x.info.id, username = x.info.username, head = x.info.head, rankingNum = x.score, istrue = 0 }).ToList();
        XUserInfoData me = WithId(uid).info;
        XLevelRankingVo mine = ranked.Find(r => r.uid == uid) ?? new XLevelRankingVo { index = -1, uid = uid, username = me.username, head = me.head, rankingNum = -1, istrue = 0 };
        List<XLevelRankingVo> top = ranked.Take(10).ToList();
        bool contained = top.Contains(mine);
        if (!contained)
        {
            top.Add(mine);
        }
        return Reply(new XLevelRankingUserVo { lkv = mine, list = top, isContain = contained ? 0 : 1 });
    }

    // ---- mail and feedback ----

    /// <summary>[uid] → the player's mail.</summary>
    [Request("get_player_email")]
    private byte[] GetPlayerEmail(MessageData body)
    {
        int uid = body.GetInt();
        RecordOf(uid);
        return Reply(state.mails.Where(m => m.reciveId == uid && m.idDel == 0).ToList());
    }

    /// <summary>[uid, mail id, 0 open / 1 claim the attachment / 2 delete] → 0, or 1 when it cannot be done.</summary>
    [Request("read_receive_del_email_prize")]
    private byte[] ReadReceiveDelEmailPrize(MessageData body)
    {
        int uid = body.GetInt(), id = body.GetInt(), op = body.GetInt();
        XLevelEmail mail = state.mails.Find(m => m.id == id && m.reciveId == uid && m.idDel == 0);
        if (mail == null || op == 1 && (mail.isReceive == 1 || mail.goodsNum == 0))
        {
            return Status(1);
        }
        if (op == 0)
        {
            mail.isRead = 1;
        }
        else if (op == 1)
        {
            mail.isReceive = 1;
            Give(uid, mail.goodsId, mail.goodsNum);
        }
        else
        {
            mail.idDel = 1;
        }
        return Status(0);
    }

    /// <summary>uid → the feedback thread: the player's messages.</summary>
    [Request("get_palyer_bug_text")]
    private byte[] GetPalyerBugText(MessageData body)
    {
        int uid = body.GetInt();
        return Reply(state.feedbackThread.Where(f => f.userId == uid).ToList());
    }

    /// <summary>[uid, name, text] → 0, or 1 for an empty text.</summary>
    [Request("palyer_bug_text_feed")]
    private byte[] PalyerBugTextFeed(MessageData body)
    {
        int uid = body.GetInt();
        body.GetString();
        string text = body.GetString();
        if (text.Trim() == "")
        {
            return Status(1);
        }
        WithId(uid);
        state.feedbackThread.Add(new XFeedback { id = state.feedbackThread.Count + 1, userId = uid, playerText = text, officalText = "", createTime = Today, updateTime = Today });
        return Status(0);
    }

    // ---- shop and goods ----

    /// <summary>[uid] → the ids of the goods the player owns.</summary>
    [Request("buyed_goods")]
    private byte[] BuyedGoods(MessageData body)
    {
        int uid = body.GetInt();
        return Reply(state.ownedGoods.Where(g => g.uid == uid).Select(g => new XShopItemID { id = g.gid }).ToList());
    }

    /// <summary>[uid, goods id] → 0 (bought with crystals), 1 (owned already) or 2 (too few crystals).</summary>
    [Request("buy_goods")]
    private byte[] BuyGoods(MessageData body)
    {
        XUserInfoData info = WithId(body.GetInt()).info;
        int id = body.GetInt();
        ShopTables item = Table<ShopTables>().Find(v => v.id == id) ?? throw new Refused(404, "No such goods");
        if (state.ownedGoods.Exists(g => g.uid == info.id && g.gid == item.id))
        {
            return Status(1);
        }
        if (item.ItemPrice > info.money_one)
        {
            return Status(2);
        }
        info.money_one -= item.ItemPrice;
        Give(info.id, item.id, item.Number);
        return Status(0);
    }

    /// <summary>[uid, goods type] → the player's goods of that type (XUserGoodsVo).</summary>
    [Request("get_player_goods")]
    private byte[] GetPlayerGoods(MessageData body)
    {
        int uid = body.GetInt(), type = body.GetInt();
        return Reply(state.ownedGoods.Where(g => g.uid == uid && g.gtype == type).Select((g, i) => new XUserGoodsVo { ugid = i + 1, gid = g.gid, gtype = g.gtype, gnum = g.gnum }).ToList());
    }
}
