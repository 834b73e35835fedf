// Stands in for the config host that the client's EnvironmentSettingsProvider names (http://cfg.config-host.example:8080),
// which is not in the repo: an HTTP endpoint on loopback (127.0.0.1:10113) that serves an environment's settings
// (`/<environment>.settings`, e.g. /stage01.settings) from the JSON files in ConfigHost/ beside the program. The client
// keeps the host's name and reaches it through the player process's HTTP proxy setting (HTTP_PROXY pointing here), so
// it answers proxied requests (an absolute URI in the request line) as well as plain ones. With a client version regex
// given (--client-version-regex), it serves that regex as each platform's clientVersionRegex.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Newtonsoft.Json.Linq;

namespace MetaServer
{
    public sealed class ConfigHostServer : IDisposable
    {
        public const int DefaultPort = 10113;
        public const string DefaultFolder = "ConfigHost";

        private readonly TcpListener _listener;
        private readonly string _folder;
        private readonly string _clientVersionRegex;

        public ConfigHostServer(int port, string folder, string clientVersionRegex)
        {
            _listener = new TcpListener(IPAddress.Loopback, port);
            _folder = folder;
            _clientVersionRegex = clientVersionRegex;
        }

        public void Start()
        {
            _listener.Start();
            new Thread(Serve) { Name = "ConfigHostServer", IsBackground = true }.Start();
        }

        private void Serve()
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    client = _listener.AcceptTcpClient();
                }
                catch (Exception e) when (e is SocketException || e is ObjectDisposedException)
                {
                    return;
                }

                using (client)
                {
                    try
                    {
                        Answer(client.GetStream());
                    }
                    catch (IOException e)
                    {
                        Console.WriteLine($"Config host: {e.Message}");
                    }
                }
            }
        }

        /// <summary>Reads one request (its line and headers) and answers it with the settings file its path names.</summary>
        private void Answer(NetworkStream stream)
        {
            var reader = new StreamReader(stream, Encoding.ASCII);
            var requestLine = reader.ReadLine() ?? string.Empty;
            while (!string.IsNullOrEmpty(reader.ReadLine()))
            {
            }

            // "GET http://host:port/stage01.settings HTTP/1.1" through a proxy, "GET /stage01.settings HTTP/1.1" direct.
            var target = requestLine.Split(' ');
            var path = target.Length == 3 ? target[1] : string.Empty;
            if (Uri.TryCreate(path, UriKind.Absolute, out var uri)) path = uri.AbsolutePath;
            var file = Path.Combine(_folder, Path.GetFileName(path));
            var found = path.EndsWith(".settings", StringComparison.Ordinal) && File.Exists(file);
            var body = found ? Encoding.UTF8.GetBytes(ReadSettings(file)) : Array.Empty<byte>();
            Console.WriteLine($"Config host: {requestLine} -> {(found ? 200 : 404)}");

            var head = $"HTTP/1.1 {(found ? "200 OK" : "404 Not Found")}\r\nContent-Type: application/json\r\nContent-Length: {body.Length}\r\nConnection: close\r\n\r\n";
            stream.Write(Encoding.ASCII.GetBytes(head));
            stream.Write(body);
        }

        private string ReadSettings(string file)
        {
            var settings = JObject.Parse(File.ReadAllText(file));
            if (_clientVersionRegex != null && settings["platforms"] is JArray platforms)
            {
                foreach (var platform in platforms)
                    platform["clientVersionRegex"] = _clientVersionRegex;
            }

            return settings.ToString();
        }

        public void Dispose()
        {
            _listener.Stop();
        }
    }
}
