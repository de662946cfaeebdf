// The game-server stand-in's accounts: the login screens' requests (register, log in, guest by device id, sign in
// again from a saved id, verification code and new password, binding a guest account to a name and password).
using System;
using System.Collections.Generic;

public sealed partial class GameServer
{
    private sealed partial class State
    {
        public List<Account> accounts = new List<Account>();
    }

    private sealed class Account
    {
        public XUserInfoData info;
        public string name;//login name; null while a guest account is not bound
        public string password;
        public string guestDevice;//the device a guest account was made for
        public string code;//the verification code last issued
        public bool verified;//the code was confirmed: the password may be changed
    }

    private readonly Random random = new Random();

    private List<Account> accounts => state.accounts;

    private Account NewAccount(string username)
    {
        var account = new Account { info = new XUserInfoData { id = 10001 + accounts.Count, head = "0", username = username, playSynopais = "" } };
        accounts.Add(account);
        return account;
    }

    private Account Named(string name)
    {
        return accounts.Find(a => a.name == name) ?? throw new Refused(404, "No such account");
    }

    private Account WithId(int id)
    {
        return accounts.Find(a => a.info.id == id) ?? throw new Refused(404, "No such account");
    }

    private void NameFree(string name)
    {
        if (accounts.Exists(a => a.name == name))
        {
            throw new Refused(409, "Name taken");
        }
    }

    /// <summary>The account as the older screens read it (UserInfo).</summary>
    private static byte[] ReplyUserInfo(Account account)
    {
        XUserInfoData info = account.info;
        return Reply(new UserInfo { id = info.id, username = info.username, heard = info.head.Split(',')[0], gold = info.money_one, officialNum = info.officialNum });
    }

    /// <summary>[name, password, device] → UserInfo.</summary>
    [Request("regist")]
    private byte[] Regist(MessageData body)
    {
        string name = body.GetString(), password = body.GetString();
        NameFree(name);
        Account account = NewAccount(name);
        account.name = name;
        account.password = password;
        return ReplyUserInfo(account);
    }

    /// <summary>[device, name, password] → UserInfo.</summary>
    [Request("login")]
    private byte[] Login(MessageData body)
    {
        body.GetString();
        Account account = Named(body.GetString());
        if (account.password != body.GetString())
        {
            throw new Refused(401, "Wrong password");
        }
        return ReplyUserInfo(account);
    }

    /// <summary>[0 (not a bound account), device] → XUserInfoData: the device's guest account, made on first use.</summary>
    [Request("register")]
    private byte[] Register(MessageData body)
    {
        body.GetInt();
        string device = body.GetString();
        Account account = accounts.Find(a => a.guestDevice == device);
        if (account == null)
        {
            account = NewAccount("游客" + (10001 + accounts.Count));
            account.guestDevice = device;
        }
        return Reply(account.info);
    }

    /// <summary>id (an int saved at the last sign-in) → XUserInfoData.</summary>
    [Request("login_synchronization")]
    private byte[] LoginSynchronization(MessageData body)
    {
        return Reply(WithId(body.GetInt()).info);
    }

    /// <summary>[name]: issues a verification code, told on the server's console.</summary>
    [Request("get_verify_code")]
    private byte[] GetVerifyCode(MessageData body)
    {
        Account account = Named(body.GetString());
        account.code = random.Next(100000, 1000000).ToString();
        account.verified = false;
        Tell("verification code for " + account.name + ": " + account.code);
        return new byte[0];
    }

    /// <summary>[name, code].</summary>
    [Request("verify_change_password")]
    private byte[] VerifyChangePassword(MessageData body)
    {
        Account account = Named(body.GetString());
        string code = body.GetString();
        if (account.code == null || account.code != code)
        {
            throw new Refused(403, "Wrong verification code");
        }
        account.verified = true;
        return new byte[0];
    }

    /// <summary>[name, new password] → "1", once the code was verified.</summary>
    [Request("change_password")]
    private byte[] ChangePassword(MessageData body)
    {
        Account account = Named(body.GetString());
        if (!account.verified)
        {
            throw new Refused(403, "Verification code not confirmed");
        }
        account.password = body.GetString();
        account.code = null;
        account.verified = false;
        return ReplyText("1");
    }

    /// <summary>[id, name, password] → UserInfo: a guest account gets a name and password.</summary>
    [Request("bind_visitor_account")]
    private byte[] BindVisitorAccount(MessageData body)
    {
        Account account = WithId(body.GetInt());
        string name = body.GetString();
        if (account.name != null)
        {
            throw new Refused(409, "Already bound");
        }
        NameFree(name);
        account.name = name;
        account.password = body.GetString();
        account.info.username = name;
        return ReplyUserInfo(account);
    }
}
