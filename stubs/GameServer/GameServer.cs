// Stand-in for the game's servers (not available here): on http://127.0.0.1:<port>/ it answers
// /time with the current time (UTC, round-trip form, which the callers' DateTime.Parse reads) and
// any other path with the file of that path under the data folder (the asset bundle files, the
// message list), or 404.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

public class GameServer
{
    private static readonly Dictionary<int, GameServer> _running = new Dictionary<int, GameServer>();

    private readonly HttpListener _listener = new HttpListener();
    private readonly int _port;
    private readonly string _dataFolder;
    private int _users;

    private GameServer(int pPort, string pDataFolder)
    {
        _port = pPort;
        _dataFolder = Path.GetFullPath(pDataFolder);
    }

    // The game's settings name one port, so callers in one process (parallel tests) share the
    // server of that port; it stops when the last of them stops it.
    public static GameServer Start(int pPort, string pDataFolder)
    {
        lock (_running)
        {
            GameServer server;
            if (!_running.TryGetValue(pPort, out server))
            {
                server = new GameServer(pPort, pDataFolder);
                server._listener.Prefixes.Add("http://127.0.0.1:" + pPort + "/");
                try
                {
                    server._listener.Start();
                    new Thread(server.Serve) { IsBackground = true, Name = "GameServer" }.Start();
                }
                catch (HttpListenerException)
                {
                    // Another run on this machine already serves the port with the same data.
                    Console.WriteLine("GameServer: port " + pPort + " is served by another process");
                }
                _running[pPort] = server;
            }
            server._users++;
            return server;
        }
    }

    public void Stop()
    {
        lock (_running)
        {
            if (_users > 0 && --_users == 0)
            {
                _running.Remove(_port);
                if (_listener.IsListening)
                {
                    _listener.Close();
                }
            }
        }
    }

    private void Serve()
    {
        while (true)
        {
            HttpListenerContext context;
            try
            {
                context = _listener.GetContext();
            }
            catch (Exception)
            {
                return;
            }
            Answer(context);
        }
    }

    private void Answer(HttpListenerContext pContext)
    {
        HttpListenerResponse response = pContext.Response;
        try
        {
            string path = Uri.UnescapeDataString(pContext.Request.Url.AbsolutePath).TrimStart('/');
            string file = Path.GetFullPath(Path.Combine(_dataFolder, path));
            byte[] body = new byte[0];
            if (path == "time")
            {
                response.ContentType = "text/plain; charset=utf-8";
                body = Encoding.UTF8.GetBytes(DateTime.UtcNow.ToString("o"));
            }
            else if (file.StartsWith(_dataFolder + Path.DirectorySeparatorChar) && File.Exists(file))
            {
                response.ContentType = "application/octet-stream";
                body = File.ReadAllBytes(file);
            }
            else
            {
                response.StatusCode = 404;
            }
            response.ContentLength64 = body.Length;
            response.OutputStream.Write(body, 0, body.Length);
        }
        catch (Exception)
        {
            // The caller went away; the next request is served as usual.
        }
        finally
        {
            response.Close();
        }
    }
}
