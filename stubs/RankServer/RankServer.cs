// Stand-in for the game's rank server, a server of its own that is not here: boards in memory, one
// per app id, tag and level, and the titles of the tags from titles.txt beside it. Start it with the
// prefix to listen on, such as http://127.0.0.1:8642/.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Web;

public class RankServer
{
	private class Entry
	{
		public string member;
		public string uid;
		public double score;
		public DateTime set;
	}

	private readonly HttpListener listener = new HttpListener();
	private readonly Dictionary<string, Dictionary<string, Entry>> boards = new Dictionary<string, Dictionary<string, Entry>>();
	private readonly string[][] titles = File.ReadLines(Path.Combine(AppContext.BaseDirectory, "titles.txt")).Select(l => l.Split('\t')).ToArray();

	public static void Main(string[] args)
	{
		Start(args[0]);
		Console.WriteLine("Rank server listening on " + args[0]);
		Thread.Sleep(Timeout.Infinite);
	}

	/// <summary>
	/// Starts serving on its own thread, until the listener is stopped.
	/// </summary>
	public static HttpListener Start(string prefix)
	{
		RankServer server = new RankServer();
		server.listener.Prefixes.Add(prefix);
		server.listener.Start();
		new Thread(server.Serve) { IsBackground = true }.Start();
		return server.listener;
	}

	private void Serve()
	{
		while (listener.IsListening)
		{
			HttpListenerContext context;
			try
			{
				context = listener.GetContext();
			}
			catch (HttpListenerException)
			{
				return;
			}
			string answer = Answer(HttpUtility.ParseQueryString(new StreamReader(context.Request.InputStream).ReadToEnd()));
			if (answer == null)
				context.Response.StatusCode = 400;
			else
				context.Response.OutputStream.Write(Encoding.UTF8.GetBytes(answer));
			context.Response.Close();
		}
	}

	/// <summary>
	/// Answers a form by its field a; null for one it does not know.
	/// </summary>
	private string Answer(NameValueCollection form)
	{
		string id = form["id"], tag = form["tag"], v = form["v"], l = form["l"];
		string key = id + "/" + tag + "/" + l;
		if (!boards.ContainsKey(key))
			boards[key] = new Dictionary<string, Entry>();
		Dictionary<string, Entry> board = boards[key];
		DateTime now = DateTime.UtcNow;
		DateTime week = now.Date.AddDays(-(((int)now.DayOfWeek + 6) % 7));
		switch (form["a"])
		{
			case "set":
				string uid = v.Substring(v.LastIndexOf('$') + 1);
				board[uid] = new Entry { member = v, uid = uid, score = double.Parse(form["s"], CultureInfo.InvariantCulture), set = now };
				return "1";
			case "get":
				List<Entry> ranked = Ranked(board, DateTime.MinValue);
				if (v == null)
					return JsonSerializer.Serialize(Range(ranked, form));
				int place = ranked.FindIndex(e => e.uid == v || e.member == v);
				return JsonSerializer.Serialize(place < 0 ? new object[0] : new object[] { place + 1, ranked[place].score });
			case "getw":
				return JsonSerializer.Serialize(new Dictionary<string, object> { { "lt", (int)(week.AddDays(7) - now).TotalSeconds }, { "lst", Range(Ranked(board, week), form) } });
			case "tag":
				return titles.Where(t => t[0] == id && t[1] == tag && t[2] == l).Select(t => t[3]).FirstOrDefault() ?? "";
			case "tags":
				return JsonSerializer.Serialize(titles.Where(t => t[0] == id && t[2] == l).ToDictionary(t => t[1], t => t[3]));
			default:
				return null;
		}
	}

	private static List<Entry> Ranked(Dictionary<string, Entry> board, DateTime since)
	{
		return board.Values.Where(e => e.set >= since).OrderByDescending(e => e.score).ToList();
	}

	/// <summary>
	/// The entries ranked s to e (e = -1: to the end), as [member, score, member, score, ...].
	/// </summary>
	private static object[] Range(List<Entry> ranked, NameValueCollection form)
	{
		int start = int.Parse(form["s"]), end = int.Parse(form["e"]);
		return ranked.Skip(start).Take(end < 0 ? int.MaxValue : end - start + 1).SelectMany(e => new object[] { e.member, e.score }).ToArray();
	}
}
