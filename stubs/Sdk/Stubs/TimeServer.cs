// Stand-in for the network time service the seven-day check reads: a small HTTP server on 127.0.0.1.
using System;
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace Stubs
{
    /// <summary>
    /// Answers every request with the current local time as {"sysTime1":"yyyyMMddHHmmss","sysTime2":"yyyy-MM-dd HH:mm:ss"}.
    /// </summary>
    public static class TimeServer
    {
        private static HttpListener listener;

        /// <summary>
        /// The server's URL, like "http://127.0.0.1:PORT/"; null until started.
        /// </summary>
        public static string Url { get; private set; }

        /// <summary>
        /// Starts the server on a free port (once) and returns its URL.
        /// </summary>
        public static string Start()
        {
            if (Url != null)
                return Url;
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();

            string url = "http://127.0.0.1:" + port + "/";
            listener = new HttpListener();
            listener.Prefixes.Add(url);
            listener.Start();
            HttpListener serving = listener;
            Task.Run(() => Serve(serving));
            Url = url;
            return Url;
        }

        public static void Stop()
        {
            if (listener == null)
                return;
            listener.Close();
            listener = null;
            Url = null;
        }

        private static async Task Serve(HttpListener serving)
        {
            while (serving.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await serving.GetContextAsync();
                }
                catch (Exception) when (!serving.IsListening)
                {
                    return;
                }
                DateTime now = DateTime.Now;
                string json = "{\"sysTime1\":\"" + now.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture)
                    + "\",\"sysTime2\":\"" + now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) + "\"}";
                byte[] body = Encoding.UTF8.GetBytes(json);
                context.Response.ContentType = "application/json";
                context.Response.ContentLength64 = body.Length;
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
        }
    }
}
