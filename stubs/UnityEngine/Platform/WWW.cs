// Stand-in for UnityEngine.WWW: a real HTTP GET (System.Net.Http) on a background task; yield it to wait until done.
// The setting WWW_HOSTS (environment, "host=http://localhost:PORT;...") points a host's addresses
// at a server on this machine, as a hosts file would (e.g. the promo server stand-in).
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	/// <summary>Downloads a URL in the background; error, text and texture as in Unity.</summary>
	public partial class WWW : CustomYieldInstruction, IDisposable
	{
		private static readonly HttpClient sClient = new HttpClient { Timeout = TimeSpan.FromSeconds(15) };

		private volatile bool mDone;
		private byte[] mBytes;
		private string mError;
		private Texture2D mTexture;

		/// <summary>Starts the download (http, https or file URLs).</summary>
		public WWW(string pUrl)
		{
			string url = MapHost(pUrl);
			Task.Run(() => Download(url));
		}

		/// <summary>The URL with its scheme, host and port replaced when WWW_HOSTS names its host.</summary>
		private static string MapHost(string pUrl)
		{
			Uri uri;
			string hosts = Environment.GetEnvironmentVariable("WWW_HOSTS");
			if (string.IsNullOrEmpty(hosts) || !Uri.TryCreate(pUrl, UriKind.Absolute, out uri))
			{
				return pUrl;
			}
			foreach (string entry in hosts.Split(';', ','))
			{
				string[] pair = entry.Split('=');
				if (pair.Length == 2 && string.Equals(pair[0].Trim(), uri.Host, StringComparison.OrdinalIgnoreCase))
				{
					return pair[1].Trim().TrimEnd('/') + uri.PathAndQuery;
				}
			}
			return pUrl;
		}

		private async Task Download(string pUrl)
		{
			try
			{
				Uri uri = new Uri(pUrl);
				if (uri.IsFile)
				{
					mBytes = File.ReadAllBytes(uri.LocalPath);
				}
				else
				{
					using (HttpResponseMessage response = await sClient.GetAsync(uri).ConfigureAwait(false))
					{
						mBytes = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
						if (!response.IsSuccessStatusCode)
						{
							mError = (int)response.StatusCode + " " + response.ReasonPhrase;
						}
					}
				}
			}
			catch (Exception e)
			{
				mError = e.Message;
				mBytes = new byte[0];
			}
			finally
			{
				mDone = true;
			}
		}

		/// <summary>Null on success, else the failure (e.g. no network).</summary>
		public string error
		{
			get { return mDone ? mError : null; }
		}

		/// <summary>The body decoded as UTF-8.</summary>
		public string text
		{
			get { return mDone && mBytes != null ? Encoding.UTF8.GetString(mBytes) : ""; }
		}

		/// <summary>The body as a texture (PNG decoded; an unreadable image gives an 8x8 blank texture, as Unity's placeholder).</summary>
		public Texture2D texture
		{
			get
			{
				if (mTexture == null)
				{
					mTexture = new Texture2D(8, 8);
					if (mDone && mBytes != null)
					{
						mTexture.LoadImage(mBytes);
					}
				}
				return mTexture;
			}
		}

		/// <summary>Waits while the download runs.</summary>
		public override bool keepWaiting
		{
			get { return !mDone; }
		}

		public void Dispose()
		{
			mBytes = null;
			mTexture = null;
		}
	}
}
