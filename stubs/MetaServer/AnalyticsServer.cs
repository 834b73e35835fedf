// Stands in for the game's analytics service, which is not in the repo: an HTTP endpoint on loopback
// (http://127.0.0.1:10112/events, the Local environment's analyticsServiceAddress) that takes the
// batches the client's AnalyticsUnityEventsSender posts (`?batch=<id>`, the deflated batch file that
// AnalyticsUnityEventsStorage writes), logs each batch's id, event count and event names, and answers 200.
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Threading;

namespace MetaServer
{
    public sealed class AnalyticsServer : IDisposable
    {
        public const int DefaultPort = 10112;

        private readonly HttpListener _listener = new HttpListener();

        public AnalyticsServer(int port)
        {
            _listener.Prefixes.Add($"http://127.0.0.1:{port}/");
        }

        public void Start()
        {
            _listener.Start();
            new Thread(Serve) { Name = "AnalyticsServer", IsBackground = true }.Start();
        }

        private void Serve()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = _listener.GetContext();
                }
                catch (HttpListenerException)
                {
                    return;
                }

                var batch = context.Request.QueryString["batch"];
                try
                {
                    var names = ReadEventNames(context.Request.InputStream);
                    Console.WriteLine($"Analytics batch {batch}: {names.Length} events ({string.Join(", ", names.Distinct())})");
                    context.Response.StatusCode = 200;
                }
                catch (Exception e) when (e is IOException || e is InvalidDataException)
                {
                    Console.WriteLine($"Analytics batch {batch} refused: {e.Message}");
                    context.Response.StatusCode = 400;
                }

                context.Response.Close();
            }
        }

        /// <summary>Reads the batch as AnalyticsEventsSerializer writes it, keeping each event's name.</summary>
        private static string[] ReadEventNames(Stream body)
        {
            using var reader = new BinaryReader(new DeflateStream(body, CompressionMode.Decompress));
            var names = new string[reader.ReadInt32()];
            for (var i = 0; i < names.Length; i++)
            {
                names[i] = reader.ReadString();
                reader.ReadInt64();
                var parameters = reader.ReadInt32();
                for (var p = 0; p < parameters; p++)
                {
                    reader.ReadString();
                    switch (reader.ReadByte())
                    {
                        case 0: reader.ReadInt32(); break;
                        case 1: reader.ReadBoolean(); break;
                        case 2: reader.ReadDouble(); break;
                        case 3: reader.ReadString(); break;
                        case 4: reader.ReadInt64(); break;
                        default: throw new InvalidDataException("Unknown parameter type");
                    }
                }
            }

            return names;
        }

        public void Dispose()
        {
            _listener.Close();
        }
    }
}
