// Stands in for the game's server, which is not rebuilt: an HTTP server on 127.0.0.1 that answers the
// client's requests (NetSender's protocol, and NetRequest's JSON for the URL list and the session key).
// Start: GameServer.exe [port [folder]]   (or the environment variable GAMESERVER_PORT; 18080 when neither;
// the folder keeps the players across restarts, ServerSaves.cs).
//   http://127.0.0.1:<port>/guide  the "guideurl" setting: the URL list (NetTaskGetURL)
//   http://127.0.0.1:<port>/nsc    "bridgeNativeSessionCreate": the shared key (NetTaskNativeSessionCreate)
//   http://127.0.0.1:<port>/       "gateway": the protocol (NetSender)
//   http://127.0.0.1:<port>/agree  the terms of use page ("agree" in the URL list), a plain HTML page,
//                                  and so the other pages of the URL list (help, info, license, ...)
//   http://127.0.0.1:<port>/backup/<login id>  the data take-over page ("bku" and the client's login id)
// The client's settings (Preference, from AsMain.m_loadParameters, which the player fills from
// config.txt) name these three; the URL list then points the client's gateway here too. In config.txt
// a "//" starts a comment only at a line's start or after a blank:   guideurl = "http://127.0.0.1:18080/guide"
// GameServer.start(port, out listener[, folder]) runs it inside another program (port 0: a free one).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

public partial class GameServer
{
	public const int DEFAULT_PORT = 18080;
	public const int RESOURCE_VERSION = 0;
	public const int NET_TIMEOUT_SEC = 30;
	/// <summary>
	/// Prices in gems.
	/// </summary>
	public const int PRICE_STAMINA_RECOVER = 5;
	public const int PRICE_EXTEND = 10;
	public const int PRICE_EXPEDITION_COUPON = 3;
	/// <summary>
	/// NetManager's initial crypt key, which the client uses until protocol 1009.
	/// </summary>
	public const uint INITIAL_CRYPT_KEY = 0x3273;
	/// <summary>
	/// The answer to a request whose data cannot be decrypted.
	/// </summary>
	public const int ERR_CRYPT = 42119;

	private Dictionary<uint, ServerSession> _sessions = new Dictionary<uint, ServerSession>();
	private Dictionary<string, ServerPlayer> _players = new Dictionary<string, ServerPlayer>();
	private Random _random = new Random();
	private ServerProtocol _protocol;

	public string m_baseUrl { get; private set; }

	/// <summary>The players this server has met, for a test that gives one of them something.</summary>
	public IEnumerable<ServerPlayer> m_aPlayer { get { return _players.Values; } }

	public GameServer(string baseUrl, string saves = null)
	{
		m_baseUrl = baseUrl;
		_protocol = new ServerProtocol(this);
		_saves = saves;
		_loadPlayers();
	}

	public static int now()
	{
		return (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
	}

	public static int Main(string[] args)
	{
		int port = DEFAULT_PORT;
		string portText = (args.Length > 0) ? args[0] : Environment.GetEnvironmentVariable("GAMESERVER_PORT");
		if (!string.IsNullOrEmpty(portText)) {
			port = int.Parse(portText);
		}
		HttpListener listener = listen(port);
		Console.WriteLine("GameServer: listening on " + listener.Prefixes.First());
		new GameServer(listener.Prefixes.First(), (args.Length > 1) ? args[1] : null).run(listener);
		return 0;
	}

	/// <summary>
	/// Opens the listener on 127.0.0.1 at the port; port 0 takes a free one.
	/// </summary>
	public static HttpListener listen(int port)
	{
		if (port == 0) {
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
		}
		HttpListener listener = new HttpListener();
		listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		listener.Start();
		return listener;
	}

	/// <summary>
	/// A server inside the calling program: it answers on a background thread until the listener is
	/// stopped.
	/// </summary>
	public static GameServer start(int port, out HttpListener listener, string saves = null)
	{
		HttpListener opened = listen(port);
		GameServer server = new GameServer(opened.Prefixes.First(), saves);
		Thread thread = new Thread(() => server.run(opened)) { IsBackground = true, Name = "GameServer" };
		thread.Start();
		listener = opened;
		return server;
	}

	/// <summary>
	/// Answers one request after another while the listener listens.
	/// </summary>
	public void run(HttpListener listener)
	{
		while (listener.IsListening) {
			HttpListenerContext context;
			try {
				context = listener.GetContext();
			} catch (Exception) {
				// The listener was stopped.
				break;
			}
			try {
				serve(context);
			} catch (Exception e) {
				Console.WriteLine("GameServer: " + e);
				context.Response.StatusCode = 500;
				context.Response.Close();
			}
		}
	}

	public void serve(HttpListenerContext context)
	{
		byte[] body;
		using (MemoryStream ms = new MemoryStream()) {
			context.Request.InputStream.CopyTo(ms);
			body = ms.ToArray();
		}
		string path = context.Request.Url.AbsolutePath;
		string title = _pageTitle(path);
		string contentType = "application/octet-stream";
		byte[] answer;
		if (path.EndsWith("/guide")) {
			answer = answerUrlList(body);
		} else if (path.EndsWith("/nsc")) {
			answer = answerSessionCreate(body);
		} else if (path == "/") {
			answer = answerProtocol(body);
		} else if (title != null) {
			// The web pages of the URL list (terms of use, help, contact, documents, data transfer),
			// shown in the client's web views; the title's contact page ("info") is posted the player's
			// id (the login's "bid", decrypted).
			answer = Encoding.UTF8.GetBytes(page(title));
			Console.WriteLine("GameServer: page " + path + ((body.Length > 0) ? ", posted " + Encoding.UTF8.GetString(body) : ""));
			contentType = "text/html; charset=utf-8";
		} else if (path.StartsWith(TAKE_OVER_PATH) && path.Length > TAKE_OVER_PATH.Length) {
			// The data take-over page ("bku" with the client's login id after it), in the title's web view.
			string uuid = path.Substring(TAKE_OVER_PATH.Length);
			ServerPlayer player;
			answer = Encoding.UTF8.GetBytes(page("Data take-over", _players.TryGetValue(uuid, out player)
				? "The data of player " + player.m_userId + " is kept for login id " + uuid + "."
				: "No data is kept for login id " + uuid + "."));
			Console.WriteLine("GameServer: take-over page " + uuid + ((player != null) ? ": player " + player.m_userId : ": no player"));
			contentType = "text/html; charset=utf-8";
		} else {
			// Nothing else (resource bundles, web pages) is served here.
			Console.WriteLine("GameServer: not found " + path);
			context.Response.StatusCode = 404;
			context.Response.Close();
			return;
		}
		context.Response.ContentType = contentType;
		context.Response.ContentLength64 = answer.Length;
		context.Response.OutputStream.Write(answer, 0, answer.Length);
		context.Response.Close();
	}

	/// <summary>
	/// The titles of the web pages this server serves, by the path under its address ("backup/regist/"
	/// takes the player's id after it).
	/// </summary>
	public static readonly Dictionary<string, string> PAGES = new Dictionary<string, string> {
		{ "agree", "Terms of use" }, { "help", "Help" }, { "info", "Contact" }, { "webinfo", "Information" },
		{ "license", "Licences" }, { "credit", "Copyright" }, { "settlement", "Payment Services Act notice" },
		{ "legally", "Specified Commercial Transactions Act notice" }, { "emark", "Filtering notice" },
		{ "backup/regist/", "Data transfer" },
	};

	private static string _pageTitle(string path)
	{
		string name = path.TrimStart('/');
		if (name.StartsWith("backup/regist/")) {
			name = "backup/regist/";
		}
		string title;
		return PAGES.TryGetValue(name, out title) ? title : null;
	}

	// A plain page, as the stand-in's own.
	public static string page(string title, string text = "This page is served by the game server stand-in for local runs.")
	{
		return "<!DOCTYPE html>\n<html><head><meta charset=\"utf-8\"><title>" + title + "</title></head>\n"
			+ "<body><h1>" + title + "</h1><p>" + WebUtility.HtmlEncode(text) + "</p></body></html>\n";
	}

	public const string TAKE_OVER_PATH = "/backup/";

	/// <summary>
	/// NetSender's request: session id, packet key and the crypted protocol data.
	/// </summary>
	public byte[] answerProtocol(byte[] body)
	{
		if (body.Length < 8) {
			return ServerWire.writeResponse(ERR_CRYPT, 0, null, 0);
		}
		uint sessionId = (uint)((body[0] << 24) | (body[1] << 16) | (body[2] << 8) | body[3]);
		ServerSession session;
		_sessions.TryGetValue(sessionId, out session);
		uint[] keys = (session != null && session.m_cryptKey != INITIAL_CRYPT_KEY)
			? new uint[] { session.m_cryptKey, INITIAL_CRYPT_KEY } : new uint[] { INITIAL_CRYPT_KEY };

		uint packetKey, usedKey;
		Hashtable req = ServerWire.readRequest(body, keys, out sessionId, out packetKey, out usedKey);
		if (req == null) {
			Console.WriteLine("GameServer: undecodable request, session " + sessionId);
			return ServerWire.writeResponse(ERR_CRYPT, 0, null, 0);
		}
		int protocolId = AScomp.toInt(req["protocolId"]);

		// Prelogin opens a session (or renews the one it names) and hands out a native token. A session
		// id that this server does not know (it was restarted) is taken over as it is.
		if (session == null) {
			session = new ServerSession();
			session.m_sessionId = (sessionId != 0) ? sessionId : _newSessionId();
			_sessions[session.m_sessionId] = session;
		}
		if (protocolId == ConstDefine.P_PRELOGIN) {
			session.m_nativeToken = _randomHex(16);
		} else if (session.m_player == null) {
			session.m_player = _player("session-" + session.m_sessionId);
		}
		session.m_cryptKey = usedKey;

		Hashtable res = _protocol.answer(session, protocolId, req);
		Console.WriteLine("GameServer: protocol " + protocolId + " session " + session.m_sessionId + " -> " + res.Count + " fields");
		_savePlayers();

		// After 1009 the client crypts with the key it derives from the shared security key.
		if (protocolId == ConstDefine.P_SESSION_UPDATE && session.m_sharedSecurityKey.Length > 0) {
			session.m_cryptKey = ServerWire.sharedCryptKey(session.m_sharedSecurityKey);
		}
		return ServerWire.writeResponse(0, protocolId, res, session.m_cryptKey);
	}

	/// <summary>
	/// NetTaskGetURL: the AES-crypted JSON {cver, deviceType, timestamp}; the answer echoes the
	/// timestamp and the CRC32 of the request text and lists this server's addresses.
	/// </summary>
	public byte[] answerUrlList(byte[] body)
	{
		ByteArray sent = new ByteArray();
		sent.Set(body);
		uint crc = Crc32.calc(sent);
		string json = AES.decrypt(Encoding.ASCII.GetString(body).Trim('\0'));
		string timestamp = Regex.Match(json, "\"timestamp\"\\s*:\\s*(-?[0-9]+)").Groups[1].Value;

		string[] pairs = {
			"timestamp", timestamp,
			"crc", crc.ToString(),
			"api", m_baseUrl,
			"nsc", m_baseUrl + "nsc",
			"bku", m_baseUrl + "backup/",
			"reg", m_baseUrl + "backup/regist/",
			"rsb", m_baseUrl + "bundle/",
			"info", m_baseUrl + "info",
			"webinfo", m_baseUrl + "webinfo",
			"help", m_baseUrl + "help",
			"agree", m_baseUrl + "agree",
			"legally", m_baseUrl + "legally",
			"credit", m_baseUrl + "credit",
			"license", m_baseUrl + "license",
			"settlement", m_baseUrl + "settlement",
			"emark", m_baseUrl + "emark",
		};
		StringBuilder text = new StringBuilder("{");
		for (int i = 0; i < pairs.Length; i += 2) {
			text.Append(i == 0 ? "" : ",").Append('"').Append(pairs[i]).Append("\":\"").Append(pairs[i + 1]).Append('"');
		}
		text.Append('}');
		Console.WriteLine("GameServer: url list, timestamp " + timestamp);
		return Encoding.UTF8.GetBytes(AES.encrypt(text.ToString()));
	}

	/// <summary>
	/// NetTaskNativeSessionCreate: the JSON {UUID, deviceType, nativeToken}; the answer (gzipped) gives
	/// the session's shared security key and native session id. The UUID names the player.
	/// </summary>
	public byte[] answerSessionCreate(byte[] body)
	{
		string json = Encoding.UTF8.GetString(body);
		string uuid = Regex.Match(json, "\"UUID\"\\s*:\\s*\"([^\"]*)\"").Groups[1].Value;
		string token = Regex.Match(json, "\"nativeToken\"\\s*:\\s*\"([^\"]*)\"").Groups[1].Value;

		ServerSession session = null;
		foreach (ServerSession s in _sessions.Values) {
			if (token.Length > 0 && s.m_nativeToken == token) {
				session = s;
			}
		}
		string text;
		if (session == null) {
			text = "{\"code\":\"42104\"}";
		} else {
			session.m_sharedSecurityKey = _randomHex(16);
			session.m_nativeSessionId = _randomHex(12);
			if (uuid.Length > 0) {
				session.m_player = _player(uuid);
			}
			// The code goes last: the client keeps the text up to the last brace.
			text = "{\"sharedSecurityKey\":\"" + session.m_sharedSecurityKey + "\",\"nativeSessionId\":\"" + session.m_nativeSessionId + "\",\"securityCode\":\"0\",\"code\":\"0\"}";
		}
		Console.WriteLine("GameServer: session create, uuid " + uuid);
		_savePlayers();
		ByteArray answer = new ByteArray();
		answer.writeUTFBytes(text);
		answer.gzip();
		return answer.Get();
	}

	private ServerPlayer _player(string uuid)
	{
		ServerPlayer player;
		if (!_players.TryGetValue(uuid, out player)) {
			player = new ServerPlayer("U" + (_players.Count + 1).ToString("D8"), uuid, now());
			_players[uuid] = player;
		}
		return player;
	}

	/// <summary>
	/// The first player that the test holds, or null.
	/// </summary>
	public ServerPlayer findPlayer(Predicate<ServerPlayer> test)
	{
		return _players.Values.FirstOrDefault(p => test(p));
	}

	private uint _newSessionId()
	{
		uint id;
		do {
			id = (uint)_random.Next(1, int.MaxValue);
		} while (_sessions.ContainsKey(id));
		return id;
	}

	private string _randomHex(int length)
	{
		StringBuilder hex = new StringBuilder();
		for (int i = 0; i < length; i++) {
			hex.Append("0123456789abcdef"[_random.Next(16)]);
		}
		return hex.ToString();
	}
}
