// Stand-in for UnityEngine.WWW (Unity engine): a real HTTP request on a background task (accepts self-signed certificates).
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW
	{
		static readonly HttpClient client = new HttpClient(new HttpClientHandler
		{
			UseCookies = false,
			ServerCertificateCustomValidationCallback = HttpClientHandler.DangerousAcceptAnyServerCertificateValidator
		});

		volatile bool done;
		byte[] body = new byte[0];
		public string error { get; private set; }
		public Dictionary<string, string> responseHeaders { get; private set; }

		public WWW(string url) : this(url, null, null) { }

		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			responseHeaders = new Dictionary<string, string>();
			HttpRequestMessage req = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
			if (postData != null) req.Content = new ByteArrayContent(postData);
			if (headers != null)
				foreach (KeyValuePair<string, string> h in headers)
				{
					if (h.Key.Equals("Content-Length", StringComparison.OrdinalIgnoreCase)) continue;
					if (h.Key.StartsWith("Content-", StringComparison.OrdinalIgnoreCase))
					{
						if (req.Content != null) req.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
					}
					else req.Headers.TryAddWithoutValidation(h.Key, h.Value);
				}
			Task.Run(() => Send(req));
		}

		async Task Send(HttpRequestMessage req)
		{
			try
			{
				using (HttpResponseMessage res = await client.SendAsync(req))
				{
					body = await res.Content.ReadAsByteArrayAsync();
					Dictionary<string, string> heads = new Dictionary<string, string>();
					heads["STATUS"] = "HTTP/" + res.Version + " " + (int)res.StatusCode + " " + res.ReasonPhrase;
					foreach (KeyValuePair<string, IEnumerable<string>> h in res.Headers) heads[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
					foreach (KeyValuePair<string, IEnumerable<string>> h in res.Content.Headers) heads[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
					responseHeaders = heads;
					if (!res.IsSuccessStatusCode) error = (int)res.StatusCode + " " + res.ReasonPhrase;
				}
			}
			catch (Exception e)
			{
				error = e.Message;
			}
			done = true;
		}

		public bool isDone { get { return done; } }
		public byte[] bytes { get { return body; } }
		public string text { get { return Encoding.UTF8.GetString(body); } }
		/// <summary>
		/// Always a new blank 8 by 8 texture with the downloaded bytes unused, unlike Unity, which
		/// decodes the image data.
		/// </summary>
		public Texture2D texture { get { return new Texture2D(8, 8); } }
	}
}
