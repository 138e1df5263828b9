/*
 * Tests start it, edit Config, point the code under test at Url, and read back the requested paths
 * with TakeRequests. Requests are served by a background loop until Dispose closes the listener,
 * and after that every request fails.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading.Tasks;

// Serves the stand-in ad server's content (stubs/pushad-server) on 127.0.0.1: config.json, which a test may
// edit, and each game folder zipped as <name>.zip. Keeps the paths it was asked for.
sealed class AdServer : IDisposable
{
    static readonly string s_Folder = Path.Combine(AppContext.BaseDirectory, "pushad-server");

    readonly HttpListener m_Listener = new HttpListener();

    readonly List<string> m_Requests = new List<string>();

    public AdServer()
    {
        // Config is parsed once, but Serve serializes it on each request, so a test's edits show
        // up in the next config.json fetch.
        Config = JsonNode.Parse(File.ReadAllText(Path.Combine(s_Folder, "config.json")));
        // Port 0 lets the system pick a free port; the probe only learns the number and is stopped
        // so HttpListener can bind it.
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        Url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
        probe.Stop();
        m_Listener.Prefixes.Add(Url);
        m_Listener.Start();
        // The loop is not awaited; the constructor returns with the listener already started, so
        // early requests wait in its queue.
        Task.Run(Serve);
    }

    public JsonNode Config { get; }

    public string Url { get; }

    /// <summary>
    /// Returns and clears the paths recorded since the last call, sorted ordinally so the order of
    /// parallel downloads does not matter; for example SpaceRunner.zip, config.json, CandyJump.zip
    /// come back as CandyJump.zip, SpaceRunner.zip, config.json, since uppercase sorts first.
    /// </summary>
    public string[] TakeRequests()
    {
        lock (m_Requests)
        {
            string[] requests = m_Requests.ToArray();
            m_Requests.Clear();
            Array.Sort(requests, StringComparer.Ordinal);
            return requests;
        }
    }

    async Task Serve()
    {
        while (m_Listener.IsListening)
        {
            HttpListenerContext context;
            try
            {
                // Once Dispose closes the listener this wait fails, and the catch ends the loop.
                context = await m_Listener.GetContextAsync();
            }
            catch (Exception)
            {
                return;
            }
            // The path is recorded without its slashes before it is served, so 404 requests are
            // listed too; "/CandyJump.zip" becomes "CandyJump.zip".
            string path = context.Request.Url.AbsolutePath.Trim('/');
            lock (m_Requests)
            {
                m_Requests.Add(path);
            }
            // The game folder comes from the name without its extension: "CandyJump.zip" maps to
            // pushad-server/CandyJump.
            string game = Path.Combine(s_Folder, Path.GetFileNameWithoutExtension(path));
            MemoryStream body = new MemoryStream();
            if (path == "config.json")
            {
                body.Write(Encoding.UTF8.GetBytes(Config.ToJsonString()));
            }
            else if (path.EndsWith(".zip") && Directory.Exists(game))
            {
                // Each zip is built afresh in memory from the folder's contents, so edits to the
                // folder are served at once.
                ZipFile.CreateFromDirectory(game, body);
            }
            else
            {
                // Any other path, including the zip of a game with no folder, gets 404 with an
                // empty body.
                context.Response.StatusCode = 404;
            }
            context.Response.OutputStream.Write(body.ToArray());
            context.Response.Close();
        }
    }

    public void Dispose()
    {
        m_Listener.Close();
    }
}
