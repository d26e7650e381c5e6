/*
 * Runs a loopback HTTP server for tests. The constructor starts a listener on a port chosen by
 * FreePort. A background loop then handles one request at a time, logs it to Requests and echoes
 * the path back as HTML until Dispose closes the listener.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;

namespace Tests
{
    /// <summary>
    /// A small web server on 127.0.0.1 that records each request; paths holding "slow" answer
    /// after a second.
    /// </summary>
    public sealed class TestServer : IDisposable
    {
        readonly HttpListener listener = new HttpListener();
        /// <summary>
        /// Field initializers run before the constructor body, so Url is already set when it is
        /// added as a prefix.
        /// </summary>
        public readonly string Url = "http://127.0.0.1:" + FreePort() + "/";
        public readonly BlockingCollection<string> Requests = new BlockingCollection<string>();

        public TestServer()
        {
            listener.Prefixes.Add(Url);
            listener.Start();
            Task.Run(async () =>
            {
                while (listener.IsListening)
                {
                    var context = await listener.GetContextAsync();
                    var request = context.Request;
                    string body = new StreamReader(request.InputStream).ReadToEnd();
                    // Each entry reads "method pathAndQuery token body". A missing X-Token header
                    // adds an empty string, which leaves two adjacent spaces.
                    Requests.Add(request.HttpMethod + " " + request.Url.PathAndQuery + " " + request.Headers["X-Token"] + " " + body);
                    // The delay is awaited inside the single loop, so a slow request also holds
                    // back the requests after it.
                    if (request.Url.AbsolutePath.Contains("slow"))
                        await Task.Delay(1000);
                    // Disposing the writer closes the response stream, which completes the
                    // response.
                    using (var writer = new StreamWriter(context.Response.OutputStream))
                        writer.Write("<html>" + request.Url.AbsolutePath + "</html>");
                }
            });
        }

        public static int FreePort()
        {
            // Port 0 lets the OS pick a free port. The port is read, then released so HttpListener
            // can bind it.
            var socket = new TcpListener(IPAddress.Loopback, 0);
            socket.Start();
            int port = ((IPEndPoint)socket.LocalEndpoint).Port;
            socket.Stop();
            return port;
        }

        public void Dispose()
        {
            listener.Close();
        }
    }
}
