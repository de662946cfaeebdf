// Engine stand-in: UnityEngine.WWW and WWWForm, Unity's legacy web request, over HttpClient. The request runs on a
// worker; a coroutine that yields the WWW waits until isDone, which the frame loop reads each frame (it never blocks).
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine.Networking;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction
    {
        private volatile bool done;
        private byte[] received = new byte[0];
        private string failure;

        public WWW(string url) : this(url, HttpMethod.Get, null)
        {
        }

        public WWW(string url, WWWForm form) : this(url, HttpMethod.Post, form.Content())
        {
        }

        public WWW(string url, byte[] postData) : this(url, HttpMethod.Post, new ByteArrayContent(postData ?? new byte[0]))
        {
        }

        private WWW(string url, HttpMethod method, HttpContent content)
        {
            WebRequests.Run(async client =>
            {
                try
                {
                    using (HttpResponseMessage response = await client.SendAsync(new HttpRequestMessage(method, url) { Content = content }))
                    {
                        received = await response.Content.ReadAsByteArrayAsync();
                        if (!response.IsSuccessStatusCode)
                        {
                            failure = (int)response.StatusCode + " " + response.ReasonPhrase;
                        }
                    }
                }
                catch (Exception e) when (e is HttpRequestException || e is TaskCanceledException || e is UriFormatException || e is InvalidOperationException)
                {
                    failure = e.Message;
                }
                done = true;
            });
        }

        public override bool keepWaiting => !done;

        public bool isDone => done;

        /// <summary>Null while running and on success, else the status ("404 Not Found") or what failed.</summary>
        public string error => done ? failure : null;

        public byte[] bytes => done ? received : new byte[0];

        public string text => Encoding.UTF8.GetString(bytes);
    }

    public class WWWForm
    {
        private readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value)
        {
            fields.Add(new KeyValuePair<string, string>(fieldName, value));
        }

        internal HttpContent Content()
        {
            return new FormUrlEncodedContent(fields);
        }
    }
}

namespace UnityEngine.Networking
{
    /// <summary>Stand-in only: the web requests in flight, which the host and the tests let finish between frames.</summary>
    public static class WebRequests
    {
        private static readonly HttpClient client = new HttpClient(new HttpClientHandler { UseProxy = false });
        private static int inFlight;
        private static int finished;

        public static int InFlight => Volatile.Read(ref inFlight);

        /// <summary>How many requests have been answered (or failed) so far.</summary>
        public static int Finished => Volatile.Read(ref finished);

        internal static void Run(Func<HttpClient, Task> request)
        {
            Interlocked.Increment(ref inFlight);
            Task.Run(async () =>
            {
                try
                {
                    await request(client);
                }
                finally
                {
                    Interlocked.Increment(ref finished);
                    Interlocked.Decrement(ref inFlight);
                }
            });
        }

        /// <summary>Waits, in real time, until no request is in flight; false if the timeout passed first.</summary>
        public static bool WaitAll(int timeoutMilliseconds)
        {
            return SpinWait.SpinUntil(() => InFlight == 0, timeoutMilliseconds);
        }
    }
}
