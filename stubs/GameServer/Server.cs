// Stands in for the game's account server: a small HTTP server on 127.0.0.1, on a port chosen at
// start, that Account reaches through RestNet. JSON in and out (LitJson). State in memory, seeded
// from seed.json.
//
// Requests (user names in the query or body; a user is made on first sight):
//   GET  /user?user=NAME        {"name","money","diamonds","kills","deaths"}
//   GET  /tanks                 the catalogue, ordered by id: [{"id","name","class","tier","price",
//                               "requiredTank","weight","armor","power","maxSpeed","fireDamage",
//                               "fireRate","fireSpeed","fireRange","turretRotationSpeed",
//                               "tankRotationSpeed","armorUpgrade"...,"owned"}]
//   GET  /usertanks?user=NAME   the user's tanks, same fields, stats including the upgrade levels
//   GET  /increments            per-class increments: [{"class","armor","damage","speed","fireRate",
//                               "mobility","turretRotationSpeed","tankRotationSpeed"}]
//   POST /buytank     {"user","tank"}
//   POST /buyupgrade  {"user","tank","type" (armor|speed|damage|fire|mobility),"level","cost"}
//   POST /addmoney    {"user","amount"}
//   POST /adddiamonds {"user","amount"}
//   POST /kill        {"user" (the victim),"killer","killerTank","victimTank","room"}
// Every POST answers {"ok","reason","money","diamonds"}; a refused request ("ok": false) changes
// nothing. Malformed requests get 400, unknown paths 404.
using System;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using LitJson;

namespace GameServer
{
	public class Server
	{
		readonly HttpListener listener;
		readonly Store store;
		readonly object gate = new object();
		readonly Thread thread;
		volatile bool stopping;

		public int Port { get; private set; }

		/// <summary>"http://127.0.0.1:PORT/"</summary>
		public string Url { get { return "http://127.0.0.1:" + Port + "/"; } }

		public Store Store { get { return store; } }

		Server(Store store, HttpListener listener, int port)
		{
			this.store = store;
			this.listener = listener;
			Port = port;
			thread = new Thread(Loop) { IsBackground = true, Name = "GameServer" };
			thread.Start();
		}

		/// <summary>Starts a server seeded from seed.json beside this assembly, on a free port.</summary>
		public static Server Start()
		{
			return Start(FindSeed());
		}

		public static Server Start(string seedFile)
		{
			Store store = new Store(File.ReadAllText(seedFile));
			for (int attempt = 0; ; attempt++)
			{
				int port = FreePort();
				HttpListener l = new HttpListener();
				l.Prefixes.Add("http://127.0.0.1:" + port + "/");
				try
				{
					l.Start();
					return new Server(store, l, port);
				}
				catch (HttpListenerException)
				{
					// Another program took the port in between: try another.
					l.Close();
					if (attempt >= 10) throw;
				}
			}
		}

		static string FindSeed()
		{
			string[] dirs = {
				AppContext.BaseDirectory,
				Path.GetDirectoryName(typeof(Server).Assembly.Location) ?? string.Empty
			};
			foreach (string d in dirs)
			{
				string p = Path.Combine(d, "seed.json");
				if (File.Exists(p)) return p;
			}
			throw new FileNotFoundException("seed.json of the game server not found beside " + AppContext.BaseDirectory);
		}

		static int FreePort()
		{
			TcpListener t = new TcpListener(IPAddress.Loopback, 0);
			t.Start();
			int port = ((IPEndPoint)t.LocalEndpoint).Port;
			t.Stop();
			return port;
		}

		public void Stop()
		{
			stopping = true;
			try { listener.Stop(); } catch (Exception) { }
			try { listener.Close(); } catch (Exception) { }
			thread.Join(2000);
		}

		void Loop()
		{
			while (!stopping)
			{
				HttpListenerContext ctx;
				try
				{
					ctx = listener.GetContext();
				}
				catch (Exception)
				{
					if (stopping) return;
					continue;
				}
				try
				{
					Handle(ctx);
				}
				catch (Exception)
				{
					// The client went away: nothing to answer.
				}
			}
		}

		void Handle(HttpListenerContext ctx)
		{
			HttpListenerRequest req = ctx.Request;
			int status = 200;
			string body;
			try
			{
				string path = req.Url.AbsolutePath.TrimEnd('/');
				lock (gate)
				{
					body = Route(req.HttpMethod, path, req);
				}
				if (body == null)
				{
					status = 404;
					body = Error("unknown request " + req.HttpMethod + " " + path);
				}
			}
			catch (BadRequest e)
			{
				status = 400;
				body = Error(e.Message);
			}
			catch (Exception e)
			{
				status = 500;
				body = Error(e.GetType().Name + ": " + e.Message);
			}
			byte[] bytes = Encoding.UTF8.GetBytes(body);
			ctx.Response.StatusCode = status;
			ctx.Response.ContentType = "application/json; charset=utf-8";
			ctx.Response.ContentLength64 = bytes.Length;
			ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
			ctx.Response.OutputStream.Close();
		}

		string Route(string method, string path, HttpListenerRequest req)
		{
			if (method == "GET")
			{
				switch (path)
				{
					case "/user": return store.UserJson(Query(req, "user"));
					case "/tanks": return store.CatalogueJson();
					case "/usertanks": return store.UserTanksJson(Query(req, "user"));
					case "/increments": return store.IncrementsJson();
				}
				return null;
			}
			if (method == "POST")
			{
				JsonData b;
				switch (path)
				{
					case "/buytank":
						b = Body(req);
						return store.BuyTank(Field(b, "user"), Field(b, "tank"));
					case "/buyupgrade":
						b = Body(req);
						return store.BuyUpgrade(Field(b, "user"), Field(b, "tank"), Field(b, "type"), Number(b, "level"), Number(b, "cost"));
					case "/addmoney":
						b = Body(req);
						return store.AddMoney(Field(b, "user"), Number(b, "amount"));
					case "/adddiamonds":
						b = Body(req);
						return store.AddDiamonds(Field(b, "user"), Number(b, "amount"));
					case "/kill":
						b = Body(req);
						return store.Kill(Field(b, "user"), Optional(b, "killer"), Optional(b, "killerTank"), Optional(b, "victimTank"), Optional(b, "room"));
				}
			}
			return null;
		}

		class BadRequest : Exception
		{
			public BadRequest(string message) : base(message) { }
		}

		static string Error(string message)
		{
			JsonData d = new JsonData();
			d["ok"] = false;
			d["reason"] = message;
			return d.ToJson();
		}

		static string Query(HttpListenerRequest req, string name)
		{
			string v = req.QueryString[name];
			if (string.IsNullOrEmpty(v)) throw new BadRequest("missing " + name);
			return v;
		}

		static JsonData Body(HttpListenerRequest req)
		{
			string text;
			using (StreamReader r = new StreamReader(req.InputStream, Encoding.UTF8))
			{
				text = r.ReadToEnd();
			}
			JsonData d;
			try
			{
				d = JsonMapper.ToObject(text);
			}
			catch (Exception e)
			{
				throw new BadRequest("body is not JSON: " + e.Message);
			}
			if (d == null || !d.IsObject) throw new BadRequest("body is not a JSON object");
			return d;
		}

		static string Optional(JsonData b, string name)
		{
			if (!b.ContainsKey(name) || b[name] == null) return string.Empty;
			JsonData v = b[name];
			return v.IsString ? (string)v : v.ToJson();
		}

		static string Field(JsonData b, string name)
		{
			string v = Optional(b, name);
			if (v.Length == 0) throw new BadRequest("missing " + name);
			return v;
		}

		/// <summary>A whole number, sent as a number or as a string of digits.</summary>
		static int Number(JsonData b, string name)
		{
			string v = Field(b, name);
			int n;
			if (!int.TryParse(v.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out n))
				throw new BadRequest(name + " is not a whole number: " + v);
			return n;
		}
	}
}
