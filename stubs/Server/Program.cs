// The plain stand-in of the game's web server: answers the .php endpoints the scripts call.
using System.Net;
using System.Text;

public static class GameServer
{
    public const string PortVariable = "GAME_SERVER_PORT";
    public const int DefaultPort = 8089;

    static int played, scanned, pointsSent;
    public static int Played => played;
    public static int Scanned => scanned;
    public static int PointsSent => pointsSent;

    // name|points rows and id|title|message notes, as read from the data file.
    public static List<string[]> Points { get; } = new();
    public static List<string[]> Notes { get; } = new();

    public static int PortFromEnvironment() =>
        int.TryParse(Environment.GetEnvironmentVariable(PortVariable), out int p) ? p : DefaultPort;

    // Loads the data file (default: data.txt beside the program), zeroes the counters and serves
    // on 127.0.0.1:port until the returned listener is closed.
    public static HttpListener Start(int port, string? dataFile = null)
    {
        Load(dataFile ?? Path.Combine(AppContext.BaseDirectory, "data.txt"));
        played = scanned = pointsSent = 0;
        var listener = new HttpListener();
        listener.Prefixes.Add($"http://127.0.0.1:{port}/");
        listener.Start();
        Task.Run(() => Serve(listener));
        return listener;
    }

    static void Load(string file)
    {
        Points.Clear();
        Notes.Clear();
        foreach (string line in File.ReadAllLines(file))
        {
            string[] f = line.Split('|');
            if (f[0] == "points" && f.Length == 3) Points.Add(f[1..]);
            else if (f[0] == "note" && f.Length == 4) Notes.Add(f[1..]);
        }
    }

    static async Task Serve(HttpListener listener)
    {
        while (listener.IsListening)
        {
            HttpListenerContext ctx;
            try { ctx = await listener.GetContextAsync(); }
            catch (Exception) { return; } // closed
            try { Answer(ctx); }
            catch (Exception e) { Console.Error.WriteLine(e.Message); }
        }
    }

    // Each item is followed by '|', so "A|10|B|5|"; the scripts drop the last, empty piece.
    static string Join(IEnumerable<string> items) => string.Concat(items.Select(s => s + "|"));

    static bool Android(string query) => query.TrimStart('?').Split('&').Contains("disp=android");

    // The reply for a path (null: 404); the endpoint is the file name at the end, whatever the
    // prefix. addcount.php and addscan.php count only calls with disp=android (others: null).
    public static string? Reply(string path, string query)
    {
        switch (path.Substring(path.LastIndexOf('/') + 1))
        {
            case "getpoints.php": lock (Points) return Join(Points.OrderByDescending(r => int.Parse(r[1])).SelectMany(r => r));
            case "getnotifications.php": return Join(Notes.SelectMany(r => r));
            case "getnotid.php": return Join(Notes.Select(r => r[0]));
            case "addcount.php" when Android(query): Interlocked.Increment(ref played); return "ok";
            case "addscan.php" when Android(query): Interlocked.Increment(ref scanned); return "ok";
            case "pointsbyuser.php": AddPoints(query); goto case "pointsbyfbid.php";
            case "pointsbyfbid.php": Interlocked.Increment(ref pointsSent); return "ok";
            case "counts.php": return $"played|{Played}|scanned|{Scanned}|points|{PointsSent}";
            default: return null;
        }
    }

    // pointsbyuser.php?user=U&point=P: adds P to U's row, or a new row for U.
    static void AddPoints(string query)
    {
        var q = System.Web.HttpUtility.ParseQueryString(query);
        lock (Points)
        {
            var row = Points.Find(r => r[0] == q["user"]);
            if (row == null) Points.Add(row = new[] { q["user"], "0" });
            row[1] = (int.Parse(row[1]) + int.Parse(q["point"])).ToString();
        }
    }

    static void Answer(HttpListenerContext ctx)
    {
        string path = ctx.Request.Url!.AbsolutePath, query = ctx.Request.Url.Query;
        string? text = Reply(path, query);
        Console.WriteLine($"{ctx.Request.HttpMethod} {path}{query} -> {(text == null ? "404" : "200")}");
        ctx.Response.StatusCode = text == null ? 404 : 200;
        byte[] body = Encoding.UTF8.GetBytes(text ?? "not found");
        ctx.Response.ContentType = "text/plain; charset=utf-8";
        ctx.Response.ContentLength64 = body.Length;
        ctx.Response.OutputStream.Write(body);
        ctx.Response.Close();
    }
}

internal static class Program
{
    public static void Main()
    {
        int port = GameServer.PortFromEnvironment();
        using var listener = GameServer.Start(port);
        Console.WriteLine($"Game server stand-in on http://127.0.0.1:{port}/ (Ctrl+C to stop)");
        Thread.Sleep(Timeout.Infinite);
    }
}
