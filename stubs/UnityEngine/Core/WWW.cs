// Stand-in for UnityEngine's WWW (headless engine replacement): HTTP GET via HttpClient, local and jar: files read from disk.
using System;
using System.IO;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
	public class WWW : CustomYieldInstruction, IDisposable
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		volatile bool done;
		byte[] data = new byte[0];
		string err;

		public WWW(string url)
		{
			if (url.StartsWith("http://") || url.StartsWith("https://"))
			{
				client.GetAsync(url).ContinueWith(t =>
				{
					try
					{
						HttpResponseMessage r = t.Result;
						data = r.Content.ReadAsByteArrayAsync().Result;
						if (!r.IsSuccessStatusCode) err = (int)r.StatusCode + " " + r.ReasonPhrase;
					}
					catch (Exception e) { err = (e.InnerException ?? e).Message; }
					done = true;
				});
				return;
			}
			string path = url.StartsWith("file://") ? url.Substring(7) : url;
			int jar = url.IndexOf("!/assets/", StringComparison.Ordinal);
			if (url.StartsWith("jar:") && jar >= 0) path = Path.Combine(Application.streamingAssetsPath, url.Substring(jar + 9));
			if (File.Exists(path)) data = File.ReadAllBytes(path); else err = "Couldn't open file " + path;
			done = true;
		}

		public bool isDone { get { return done; } }
		public string error { get { return done ? err : null; } }
		public string text { get { return done ? Encoding.UTF8.GetString(data) : ""; } }
		public override bool keepWaiting { get { return !done; } }
		public void Dispose() { }
	}
}

namespace UnityEngine.Networking
{
	// Only makes the namespace exist: src imports it (McDebug.cs) without using a type from it.
	internal static class NamespaceAnchor { }
}
