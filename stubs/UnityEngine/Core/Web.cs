// Stand-in for the Unity engine: WWW (a real HTTP GET in the background) and AsyncOperation.
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        private static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        private volatile bool done;
        private byte[] data;
        private string failure;
        private readonly Task request;

        public WWW(string url)
        {
            this.url = url;
            request = Task.Run(async () =>
            {
                try
                {
                    using (HttpResponseMessage response = await client.GetAsync(url))
                    {
                        data = await response.Content.ReadAsByteArrayAsync();
                        if (!response.IsSuccessStatusCode)
                        {
                            failure = (int)response.StatusCode + " " + response.ReasonPhrase;
                        }
                    }
                }
                catch (Exception e)
                {
                    failure = e.Message;
                }
                finally
                {
                    done = true;
                }
            });
        }

        public string url { get; }

        public bool isDone
        {
            get { return done; }
        }

        public string error
        {
            get { return done ? failure : null; }
        }

        public byte[] bytes
        {
            get { return done && data != null ? data : new byte[0]; }
        }

        public string text
        {
            get { return Encoding.UTF8.GetString(bytes); }
        }

        // A coroutine waiting on the request holds the frame until it is answered (or times out), so
        // frames that run faster than real time still see the answer in the next frame.
        public override bool keepWaiting
        {
            get
            {
                request.Wait();
                return !done;
            }
        }

        public void Dispose()
        {
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }

        public float progress { get; internal set; }

        public bool allowSceneActivation { get; set; } = true;

        internal bool activating;

        internal AsyncOperation()
        {
        }
    }
}
