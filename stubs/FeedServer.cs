// Stand-in for the news feed's web server: a loopback HTTP server that answers every GET with
// the body and status it is given. Point the feed's host at it with GAME_HOSTS.
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

public sealed class FeedServer : IDisposable
{
	readonly HttpListener listener = new HttpListener();
	public string Body;
	public int Status = 200;
	public string Address { get; private set; }

	public FeedServer(string body)
	{
		Body = body;
		var probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		Address = "127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		listener.Prefixes.Add("http://" + Address + "/");
		listener.Start();
		Task.Run(Serve);
	}

	async Task Serve()
	{
		while (listener.IsListening)
		{
			HttpListenerContext context;
			try { context = await listener.GetContextAsync(); }
			catch (Exception) { return; }
			var bytes = Encoding.UTF8.GetBytes(Body);
			context.Response.StatusCode = Status;
			context.Response.ContentType = "application/json";
			await context.Response.OutputStream.WriteAsync(bytes, 0, bytes.Length);
			context.Response.Close();
		}
	}

	public void Dispose() { listener.Close(); }
}
