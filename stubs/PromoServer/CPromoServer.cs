// Stand-in for the cross-promotion server of CPromoManager: a small HTTP server on this machine
// that answers each GET with the file under its folder at the same path (the app list at
// /req/apps/list2/android/<bundle id>, the image wherever the list names it), else 404.
using System;
using System.IO;
using System.Net;
using System.Threading.Tasks;

namespace PromoServer
{
	/// <summary>
	/// Serves the files of a folder over HTTP on localhost. Start it with
	/// <c>dotnet run --project stubs/PromoServer [-- PORT [FOLDER]]</c> (default port 8787, folder
	/// www/ beside the program) and point the game's WWW at it with the setting
	/// <c>WWW_HOSTS=data.promo-service.example=http://localhost:PORT</c>.
	/// </summary>
	public sealed class CPromoServer : IDisposable
	{
		private readonly HttpListener mListener = new HttpListener();
		private readonly string mRoot;

		/// <summary>Starts serving pRoot on localhost:pPort.</summary>
		public CPromoServer(string pRoot, int pPort)
		{
			mRoot = Path.GetFullPath(pRoot);
			Port = pPort;
			mListener.Prefixes.Add("http://localhost:" + pPort + "/");
			mListener.Start();
			Task.Run(Serve);
		}

		/// <summary>The port it listens on.</summary>
		public int Port { get; private set; }

		/// <summary>"http://localhost:PORT", the value for WWW_HOSTS.</summary>
		public string Address
		{
			get { return "http://localhost:" + Port; }
		}

		/// <summary>Starts on the first free port from a random one upward (for tests).</summary>
		public static CPromoServer StartOnFreePort(string pRoot)
		{
			int first = new Random().Next(20000, 60000);
			for (int port = first; ; port++)
			{
				try
				{
					return new CPromoServer(pRoot, port);
				}
				catch (HttpListenerException) when (port < first + 100)
				{
				}
			}
		}

		private async Task Serve()
		{
			while (mListener.IsListening)
			{
				HttpListenerContext context;
				try
				{
					context = await mListener.GetContextAsync().ConfigureAwait(false);
				}
				catch (Exception)
				{
					return;
				}
				string path = Path.GetFullPath(Path.Combine(mRoot, Uri.UnescapeDataString(context.Request.Url.AbsolutePath).TrimStart('/')));
				using (HttpListenerResponse response = context.Response)
				{
					bool found = path.StartsWith(mRoot + Path.DirectorySeparatorChar, StringComparison.Ordinal) && File.Exists(path);
					Console.WriteLine("PromoServer: GET " + context.Request.Url.AbsolutePath + (found ? " 200" : " 404"));
					response.StatusCode = found ? 200 : 404;
					byte[] body = found ? File.ReadAllBytes(path) : new byte[0];
					response.ContentLength64 = body.Length;
					response.OutputStream.Write(body, 0, body.Length);
				}
			}
		}

		public void Dispose()
		{
			mListener.Close();
		}

		public static void Main(string[] pArgs)
		{
			int port = pArgs.Length > 0 ? int.Parse(pArgs[0]) : 8787;
			string root = pArgs.Length > 1 ? pArgs[1] : Path.Combine(AppContext.BaseDirectory, "www");
			using (var server = new CPromoServer(root, port))
			{
				Console.WriteLine("PromoServer: serving " + root + " at " + server.Address + " (end with Enter or end of input)");
				Console.ReadLine();
			}
		}
	}
}
