// Stand-in for the game's server (notices, ad types, data transfer), bound to 127.0.0.1, reached through the http_proxy setting.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;

public class GameServer
{
    readonly string notices, adType;
    readonly Dictionary<string, string[]> saved = new Dictionary<string, string[]>();
    TcpListener listener;

    public GameServer(string noticeFile, string adTypeFile) { notices = noticeFile; adType = adTypeFile; }

    public int Start(int port)
    {
        listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        Task.Run(Accept);
        return ((IPEndPoint)listener.LocalEndpoint).Port;
    }

    public void Stop() { listener.Stop(); }

    async Task Accept()
    {
        try { while (true) { TcpClient c = await listener.AcceptTcpClientAsync(); _ = Task.Run(() => Serve(c)); } }
        catch (Exception) { }
    }

    void Serve(TcpClient client)
    {
        try
        {
            using (client)
            {
                NetworkStream s = client.GetStream();
                StreamReader r = new StreamReader(s, Encoding.UTF8);
                string line = r.ReadLine();
                if (line == null) return;
                for (string h = r.ReadLine(); !string.IsNullOrEmpty(h); h = r.ReadLine()) { }
                string[] parts = line.Split(' ');
                string target = parts.Length > 1 ? parts[1] : "/";
                int i = target.IndexOf("://");
                if (i >= 0) { int j = target.IndexOf('/', i + 3); target = j < 0 ? "/" : target.Substring(j); }
                int q = target.IndexOf('?');
                string path = q < 0 ? target : target.Substring(0, q);
                Dictionary<string, string> args = new Dictionary<string, string>();
                if (q >= 0)
                    foreach (string p in target.Substring(q + 1).Split('&'))
                    {
                        int e = p.IndexOf('=');
                        if (e < 0) args[WebUtility.UrlDecode(p)] = "";
                        else args[WebUtility.UrlDecode(p.Substring(0, e))] = WebUtility.UrlDecode(p.Substring(e + 1));
                    }
                int code = 200;
                string body = Handle(path, args, ref code);
                Console.WriteLine("server: " + parts[0] + " " + target + " -> " + code);
                byte[] b = Encoding.UTF8.GetBytes(body);
                string head = "HTTP/1.1 " + code + (code == 200 ? " OK" : " Not Found") +
                    "\r\nContent-Type: application/json; charset=utf-8\r\nContent-Length: " + b.Length +
                    "\r\nConnection: close\r\n\r\n";
                byte[] hb = Encoding.ASCII.GetBytes(head);
                s.Write(hb, 0, hb.Length);
                s.Write(b, 0, b.Length);
            }
        }
        catch (Exception e) { Console.WriteLine("server: error " + e.Message); }
    }

    static string Arg(Dictionary<string, string> a, string k) { string v; return a.TryGetValue(k, out v) ? v : ""; }

    string Handle(string path, Dictionary<string, string> a, ref int code)
    {
        if (path == "/")
        {
            if (notices == null) return "[]";
            using (JsonDocument d = JsonDocument.Parse(File.ReadAllText(notices)))
            {
                JsonElement list;
                return d.RootElement.TryGetProperty(Arg(a, "lang"), out list) ? list.GetRawText() : "[]";
            }
        }
        if (path == "/adType_index") return adType == null ? "[]" : File.ReadAllText(adType);
        if (path == "/dataTransfer_add")
        {
            string c;
            lock (saved)
            {
                const string chars = "ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789";
                do
                {
                    char[] cs = new char[8];
                    for (int i = 0; i < 8; i++) cs[i] = chars[Random.Shared.Next(chars.Length)];
                    c = new string(cs);
                } while (saved.ContainsKey(c));
                saved[c] = new[] { Arg(a, "name"), Arg(a, "date_text"), Arg(a, "user_id") };
            }
            return JsonSerializer.Serialize(new Dictionary<string, string> { { "code", c } });
        }
        if (path == "/dataTransfer_get")
        {
            string[] v;
            lock (saved)
                if (saved.TryGetValue(Arg(a, "code"), out v))
                    return JsonSerializer.Serialize(new Dictionary<string, string> { { "name", v[0] }, { "date_text", v[1] } });
            code = 404;
            return "{\"error\":\"unknown code\"}";
        }
        code = 404;
        return "{\"error\":\"not found\"}";
    }

    static void Main(string[] args)
    {
        int port = 8080;
        string n = null, t = null;
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            if (args[i] == "--port") port = int.Parse(args[i + 1]);
            else if (args[i] == "--notices") n = args[i + 1];
            else if (args[i] == "--adtype") t = args[i + 1];
        }
        port = new GameServer(n, t).Start(port);
        Console.WriteLine("server listening on 127.0.0.1:" + port);
        Thread.Sleep(Timeout.Infinite);
    }
}
