// Stand-in for the game's login server and data server: two HTTP listeners on 127.0.0.1, accounts and players in memory.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using Define;

namespace ServerStandIn
{
    public partial class GameServer
    {
        // Accounts by account name (the login server's table).
        public readonly Dictionary<string, Account> Accounts = new Dictionary<string, Account>();

        // Player data by server user code (the data server's table); AllInfo.OnlyCode is the same code.
        public readonly Dictionary<string, AllInfo> Players = new Dictionary<string, AllInfo>();

        public int LoginPort { get; private set; }

        public int DataPort { get; private set; }

        readonly object sync = new object();
        readonly List<HttpListener> listeners = new List<HttpListener>();
        int nextPlayerId = 1;

        public static GameServer Start(int loginPort = 8080, int dataPort = 80)
        {
            var server = new GameServer();
            server.LoginPort = loginPort;
            server.DataPort = dataPort;
            try
            {
                server.Listen(loginPort, server.HandleLogin, "text/plain; charset=utf-8");
                server.Listen(dataPort, server.HandleData, "application/octet-stream");
                server.Match = MatchServer.Start(server);
            }
            catch
            {
                server.Stop();
                throw;
            }
            return server;
        }

        public void Stop()
        {
            lock (listeners)
            {
                foreach (HttpListener listener in listeners)
                {
                    try
                    {
                        listener.Close();
                    }
                    catch (Exception)
                    {
                    }
                }
                listeners.Clear();
            }
        }

        void Listen(int port, Func<byte[], byte[]> handle, string contentType)
        {
            var listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            lock (listeners)
            {
                listeners.Add(listener);
            }
            var thread = new Thread(() => Serve(listener, handle, contentType));
            thread.IsBackground = true;
            thread.Name = "GameServer:" + port;
            thread.Start();
        }

        // One request at a time per listener; both listeners share the tables under one lock.
        void Serve(HttpListener listener, Func<byte[], byte[]> handle, string contentType)
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    if (!listener.IsListening)
                    {
                        return;
                    }
                    continue;
                }
                try
                {
                    byte[] body;
                    using (var buffer = new MemoryStream())
                    {
                        context.Request.InputStream.CopyTo(buffer);
                        body = buffer.ToArray();
                    }
                    byte[] answer;
                    lock (sync)
                    {
                        answer = handle(body);
                    }
                    context.Response.StatusCode = 200;
                    context.Response.ContentType = contentType;
                    context.Response.ContentLength64 = answer.Length;
                    context.Response.OutputStream.Write(answer, 0, answer.Length);
                    context.Response.Close();
                }
                catch (Refused)
                {
                    context.Response.StatusCode = 400;
                    context.Response.Close();
                }
                catch (Exception)
                {
                    try
                    {
                        context.Response.Abort();
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }

        // The first field of a url-encoded form (WWWForm): name and value, decoded.
        static KeyValuePair<string, string> ReadField(byte[] body)
        {
            string text = Encoding.UTF8.GetString(body);
            int end = text.IndexOf('&');
            if (end >= 0)
            {
                text = text.Substring(0, end);
            }
            int equals = text.IndexOf('=');
            if (equals < 0)
            {
                return new KeyValuePair<string, string>(Decode(text), string.Empty);
            }
            return new KeyValuePair<string, string>(Decode(text.Substring(0, equals)), Decode(text.Substring(equals + 1)));
        }

        static string Decode(string text)
        {
            return Uri.UnescapeDataString(text.Replace('+', ' '));
        }

        static byte[] ToProtobuf<T>(T model)
        {
            using (var stream = new MemoryStream())
            {
                ProtoBuf.Serializer.Serialize(stream, model);
                return stream.ToArray();
            }
        }

        static T FromProtobuf<T>(byte[] bytes)
        {
            using (var stream = new MemoryStream(bytes ?? new byte[0]))
            {
                return ProtoBuf.Serializer.Deserialize<T>(stream);
            }
        }
    }
}
