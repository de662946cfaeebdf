// The game-server stand-in. The game's own server is not here: this plain HTTP server on 127.0.0.1 answers the
// requests the client sends (HttpUrls.GetURL(name) and the HttpUrls constants), reading each body and writing each
// reply with the game's own MessageData, in the field order of the classes the client reads them into. It keeps what
// it is sent in memory, and in a state file if it is given one, so that what it keeps outlives a restart. Each request is a method marked [Request("name")] in a part of this class (Accounts.cs, ...).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Text.Json;
using System.Threading;

[AttributeUsage(AttributeTargets.Method)]
public sealed class RequestAttribute : Attribute
{
    public readonly string Name;

    public RequestAttribute(string name)
    {
        Name = name;
    }
}

/// <summary>A request the server turns down: sent back as that HTTP status, which the client reads as its error.</summary>
public sealed class Refused : Exception
{
    public readonly int Status;

    public Refused(int status, string reason) : base(reason)
    {
        Status = status;
    }
}

public sealed partial class GameServer : IDisposable
{
    private readonly HttpListener listener = new HttpListener();
    private readonly Dictionary<string, MethodInfo> requests = new Dictionary<string, MethodInfo>();
    private static readonly JsonSerializerOptions json = new JsonSerializerOptions { IncludeFields = true };
    private readonly TextWriter console;
    private readonly string stateFile;
    private readonly State state;
    private readonly Thread loop;
    private string query = "";//the query of the request being answered ("?12")

    /// <summary>All the server keeps; each part of the server adds its own fields.</summary>
    private sealed partial class State
    {
    }

    /// <summary>The base address the game's "server_url" setting points at.</summary>
    public string Url { get; }

    /// <summary>Starts on the given loopback port (0: a free one); what it has to tell goes to console (default stdout);
    /// what it keeps is read from and written to stateFile, if given.</summary>
    public GameServer(int port = 0, TextWriter console = null, string stateFile = null)
    {
        this.console = console ?? Console.Out;
        this.stateFile = stateFile;
        state = stateFile != null && File.Exists(stateFile) ? JsonSerializer.Deserialize<State>(File.ReadAllText(stateFile), json) : new State();
        foreach (MethodInfo method in typeof(GameServer).GetMethods(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public))
        {
            RequestAttribute request = method.GetCustomAttribute<RequestAttribute>();
            if (request != null)
            {
                if (requests.ContainsKey(request.Name))
                {
                    throw new InvalidOperationException("two parts answer the request " + request.Name);
                }
                requests[request.Name] = method;
            }
        }
        if (port == 0)
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
        }
        Url = "http://127.0.0.1:" + port + "/";
        listener.Prefixes.Add(Url);
        listener.Start();
        loop = new Thread(Serve) { IsBackground = true, Name = "GameServer" };
        loop.Start();
    }

    private void Serve()
    {
        while (true)
        {
            HttpListenerContext context;
            try
            {
                context = listener.GetContext();
            }
            catch (Exception e) when (e is HttpListenerException || e is ObjectDisposedException || e is InvalidOperationException)
            {
                return;
            }
            Answer(context);
        }
    }

    private void Answer(HttpListenerContext context)
    {
        HttpListenerResponse response = context.Response;
        byte[] reply = new byte[0];
        try
        {
            var body = new MemoryStream();
            context.Request.InputStream.CopyTo(body);
            query = context.Request.Url.Query;
            if (!requests.TryGetValue(context.Request.Url.AbsolutePath.Trim('/'), out MethodInfo method))
            {
                throw new Refused(404, "Unknown request");
            }
            reply = (byte[])method.Invoke(this, new object[] { new MessageData(body.ToArray()) });
            Answered(context.Request.Url.AbsolutePath.Trim('/'));
            if (stateFile != null)
            {
                File.WriteAllText(stateFile, JsonSerializer.Serialize(state, json));
            }
        }
        catch (Exception e)
        {
            Exception cause = e is TargetInvocationException ? e.InnerException : e;
            Refused refused = cause as Refused ?? (cause is IndexOutOfRangeException ? new Refused(400, "Bad request") : new Refused(500, "Server error"));
            if (refused.Status == 500)
            {
                Tell(cause.ToString());
            }
            response.StatusCode = refused.Status;
            response.StatusDescription = refused.Message;
        }
        try
        {
            response.ContentLength64 = reply.Length;
            response.OutputStream.Write(reply, 0, reply.Length);
            response.Close();
        }
        catch (Exception e) when (e is HttpListenerException || e is IOException || e is ObjectDisposedException)
        {
        }
    }

    /// <summary>Runs after a request is answered: a part that acts on what another part records implements it.</summary>
    partial void Answered(string request);

    /// <summary>A reply: the object written as MessageData bytes (a bean field by field, a list with its count).</summary>
    private static byte[] Reply(object value)
    {
        var data = new MessageData();
        data.AddObject(value);
        return data.ToDataBytes();
    }

    private static byte[] ReplyText(string text)
    {
        return Encoding.UTF8.GetBytes(text);
    }

    /// <summary>Writes a line on the server's console.</summary>
    private void Tell(string line)
    {
        lock (console)
        {
            console.WriteLine("[server] " + line);
            console.Flush();
        }
    }

    public void Dispose()
    {
        listener.Close();
    }
}
