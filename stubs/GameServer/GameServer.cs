// Stand-in for the game's server (not rebuilt): an HttpListener on 127.0.0.1 that answers
// GET /<api>/... with the file <data>/<api>.json, or {"status":"error"} when there is none, and prints
// every request line. It applies no game rule: each answer is the file as it stands.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

public sealed class GameServer : IDisposable
{
	readonly HttpListener m_Listener = new HttpListener();
	readonly string m_DataDir;
	public string BaseUrl { get; private set; }
	public bool PrintRequests = true;
	readonly List<string> m_Requests = new List<string>();
	/// <summary>Every request line so far (path and query).</summary>
	public string[] Requests { get { lock (m_Requests) return m_Requests.ToArray(); } }

	/// <summary>The sample game beside the stand-ins.</summary>
	public static string SampleData { get { return Path.Combine(AppContext.BaseDirectory, "server-data"); } }

	public GameServer(string dataDir)
	{
		m_DataDir = dataDir;
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		BaseUrl = "http://127.0.0.1:" + port + "/";
		m_Listener.Prefixes.Add(BaseUrl);
		m_Listener.Start();
		Task.Run(Serve);
	}

	async Task Serve()
	{
		while (m_Listener.IsListening)
		{
			HttpListenerContext ctx;
			try { ctx = await m_Listener.GetContextAsync(); } catch (Exception) { return; }
			string path = ctx.Request.Url.AbsolutePath.Trim('/');
			string api = path.Split('/')[0];
			lock (m_Requests) m_Requests.Add(ctx.Request.Url.PathAndQuery);
			if (PrintRequests) Console.WriteLine("[server] GET " + ctx.Request.Url.PathAndQuery);
			string file = Path.Combine(m_DataDir, api + ".json");
			string body = api.Length > 0 && File.Exists(file) ? File.ReadAllText(file) : "{\"status\":\"error\"}";
			byte[] bytes = Encoding.UTF8.GetBytes(body);
			ctx.Response.ContentType = "application/json; charset=utf-8";
			ctx.Response.ContentLength64 = bytes.Length;
			await ctx.Response.OutputStream.WriteAsync(bytes, 0, bytes.Length);
			ctx.Response.Close();
		}
	}

	public void Dispose() { m_Listener.Close(); }
}
