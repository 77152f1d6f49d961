// Stand-in for the game's web server (env_switch, game start, house ads, trophies, score ranking): HTTP on 127.0.0.1.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;

/// <summary>
/// Answers the requests NetworkController makes with plain JSON from what it was sent (scores,
/// registered achievement ids) and its membership setting; logs each request to the host's output.
/// </summary>
public class GameServer
{
	readonly TextWriter log_;
	readonly List<long> scores_ = new List<long>();
	readonly SortedSet<int> achieved_ = new SortedSet<int>();
	HttpListener listener_;

	/// <summary>Its root, http://127.0.0.1:PORT (a free port, kept across stop and start).</summary>
	public readonly string Url;
	/// <summary>Whether the player is a member of the portal (game_initiate's regist_status).</summary>
	public bool Member = true;

	public GameServer(TextWriter log)
	{
		log_ = log;
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		Url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		Start();
	}

	public void Start()
	{
		listener_ = new HttpListener();
		listener_.Prefixes.Add(Url + "/");
		listener_.Start();
		serve(listener_);
	}

	public void Stop() { listener_.Close(); }

	async void serve(HttpListener listener)
	{
		while (true) {
			HttpListenerContext c;
			try { c = await listener.GetContextAsync(); } catch (Exception) { return; }
			string path = c.Request.Url.AbsolutePath, body = new StreamReader(c.Request.InputStream).ReadToEnd();
			string json = Answer(path, body);
			byte[] answer = path == "/admob.png" ? png : Encoding.UTF8.GetBytes(json ?? "");
			c.Response.StatusCode = answer.Length > 0 ? 200 : 404;
			log_.WriteLine("[GameServer] " + path + " " + body + " -> " + (json ?? c.Response.StatusCode.ToString()));
			// An answer cut off by the listener closing (the run ending meanwhile) is dropped.
			try { c.Response.Close(answer, false); } catch (Exception) { }
		}
	}

	string Answer(string path, string body)
	{
		switch (path) {
		case "/appi/env_switch.php":
			return JsonSerializer.Serialize(new { url = Url });
		case "/appi/game/game_initiate.php":
			return JsonSerializer.Serialize(new { regist_status = Member ? 1 : 0 });
		case "/appi/admob_info.php":
			return JsonSerializer.Serialize(new { list = new[] { new { admob_id = 1, admob_url = Url + "/ad", admob_image_url = Url + "/admob.png" } } });
		case "/appi/trophy_puzzle_achieve_info.php":
			var ids = Enumerable.Range(1, 16).Select(i => new { achieve_id = i, achieve_conf_flag = achieved_.Contains(i) ? 1 : 0 });
			return JsonSerializer.Serialize(new { puzzle_list = new[] { new { puzzle_id = 1, achieve_id_list = ids } } });
		case "/appi/game/trophy_puzzle_achieve_regist.php":
			foreach (JsonElement a in JsonDocument.Parse(body).RootElement.GetProperty("list").EnumerateArray()) { achieved_.Add(a.GetProperty("achieve_id").GetInt32()); }
			return JsonSerializer.Serialize(new { achieved = achieved_ });
		case "/appi/game/game_score_send.php":
			scores_.Add(JsonDocument.Parse(body).RootElement.GetProperty("score").GetInt64());
			return JsonSerializer.Serialize(new { scores = scores_ });
		}
		return null;
	}

	/// <summary>The ad image: the head of a 640 x 100 PNG, all of it the engine stand-in reads.</summary>
	static readonly byte[] png = { 0x89, 0x50, 0x4E, 0x47, 13, 10, 26, 10, 0, 0, 0, 13, 0x49, 0x48, 0x44, 0x52, 0, 0, 2, 128, 0, 0, 0, 100, 8 };
}
