// Stand-in for the game's server: listens on 127.0.0.1 (port from Resources/server.txt) and answers
// the game's time request, its protobuf commands and its endless-rank request.
using System;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Text;
using bj;
using Network;
using ProtoBuf;

namespace GameServer
{
    /// <summary>
    /// Paths as the game's ServerAdress builds them: "time" (TimeServerAddress), "fps" (PVPAddress +
    /// "fps") and "fps_rank_list" (EndlessMarchAddress + PVP_RankManager.Ranks_URL).
    /// </summary>
    public static class Program
    {
        /// <summary>The byte the game strips from the end of every encrypted reply.</summary>
        private const byte TRAILING_BYTE = 0;

        private static readonly Encryption m_encryption = new Encryption();

        public static int Main(string[] args)
        {
            string settingPath = args.Length > 0 ? args[0] : "Resources/server.txt";
            int port = ServerSetting.ReadPort(settingPath);
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add(string.Format("http://127.0.0.1:{0}/", port));
            listener.Start();
            Console.WriteLine("GameServer listening on http://127.0.0.1:{0}/", port);
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                try
                {
                    Answer(context);
                }
                catch (Exception e)
                {
                    Console.WriteLine("GameServer: {0} {1}", context.Request.Url.AbsolutePath, e.Message);
                    context.Response.StatusCode = 500;
                }
                context.Response.Close();
            }
        }

        private static void Answer(HttpListenerContext context)
        {
            string path = context.Request.Url.AbsolutePath.Trim('/');
            byte[] body;
            using (MemoryStream stream = new MemoryStream())
            {
                context.Request.InputStream.CopyTo(stream);
                body = stream.ToArray();
            }
            byte[] reply;
            switch (path)
            {
                case "time":
                    // Plain text: whole seconds since the Unix epoch, as HttpUtility.StrToDateTime
                    // reads it. The game's Decrypt refuses it, so the game reads the plain text.
                    reply = Encoding.UTF8.GetBytes(DateTimeOffset.UtcNow.ToUnixTimeSeconds().ToString());
                    break;
                case "fps":
                    reply = AnswerCommand(body);
                    break;
                case "fps_rank_list":
                    // PVP_RankManager posts the player's name and endless result and asks with zlib
                    // for the endless leaderboard.
                    reply = Seal(Zlib(Encoding.UTF8.GetBytes(PlayerRecord.PostEndless(m_encryption.Decrypt(body)))));
                    break;
                default:
                    reply = null;
                    break;
            }
            if (reply == null)
            {
                Console.WriteLine("GameServer: {0} refused", path);
                context.Response.StatusCode = 400;
                return;
            }
            context.Response.StatusCode = 200;
            context.Response.ContentLength64 = reply.Length;
            context.Response.OutputStream.Write(reply, 0, reply.Length);
        }

        /// <summary>
        /// Opens the package as HttpUtility.CmdHandle built it and seals the reply package the way
        /// HttpUtility.HttpResponse opens it. The reply keeps the request's head.
        /// </summary>
        private static byte[] AnswerCommand(byte[] body)
        {
            CSPkg request = PackCodec.Deserialize<CSPkg>(m_encryption.Decrypt(body));
            if (request == null || request.Head == null)
            {
                return null;
            }
            IExtensible message = CommandReplies.Reply(request.Head.CmdID, Convert.FromBase64String(request.Body ?? string.Empty));
            Console.WriteLine("GameServer: cmd {0} uid {1} -> {2}", request.Head.CmdID, request.Head.uid, message == null ? "refused" : message.GetType().Name);
            if (message == null)
            {
                return null;
            }
            CSPkg reply = new CSPkg();
            reply.Head = request.Head;
            reply.Body = Convert.ToBase64String(PackCodec.Serialize(message));
            return Seal(PackCodec.Serialize(reply));
        }

        private static byte[] Seal(byte[] data)
        {
            byte[] encrypted = m_encryption.Encrypt(data);
            byte[] sealedData = new byte[encrypted.Length + 1];
            Array.Copy(encrypted, sealedData, encrypted.Length);
            sealedData[encrypted.Length] = TRAILING_BYTE;
            return sealedData;
        }

        private static byte[] Zlib(byte[] data)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                using (ZLibStream zlib = new ZLibStream(stream, CompressionLevel.Optimal))
                {
                    zlib.Write(data, 0, data.Length);
                }
                return stream.ToArray();
            }
        }
    }
}
