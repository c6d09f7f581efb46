// Stand-in for Unity's WWW and WWWForm: a real HTTP GET or form POST, finished when the object is constructed.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
	public class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		public void AddField(string name, string value) { fields.Add(new KeyValuePair<string, string>(name, value ?? "")); }
		public void AddField(string name, int value) { AddField(name, value.ToString()); }
	}

	public class WWW : YieldInstruction, IDisposable
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
		public readonly string url;
		public byte[] bytes { get; private set; }
		public string error { get; private set; }
		public bool isDone { get { return true; } }
		public float progress { get { return 1; } }

		public WWW(string url) : this(url, (WWWForm)null) { }

		public WWW(string url, WWWForm form)
		{
			this.url = url;
			try
			{
				HttpRequestMessage request = form == null
					? new HttpRequestMessage(HttpMethod.Get, url)
					: new HttpRequestMessage(HttpMethod.Post, url) { Content = new FormUrlEncodedContent(form.fields) };
				using (HttpResponseMessage response = client.Send(request))
				{
					bytes = response.Content.ReadAsByteArrayAsync().Result;
					if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			}
			catch (Exception e)
			{
				bytes = new byte[0];
				error = e.Message;
			}
		}

		public string text { get { return Encoding.UTF8.GetString(bytes); } }
		/// <summary>
		/// A new blank texture every time, with bytes ignored, while Unity's WWW decodes the
		/// downloaded image.
		/// </summary>
		public Texture2D texture { get { return new Texture2D(); } }
		public AssetBundle assetBundle { get { return new AssetBundle(bytes); } }

		public static string EscapeURL(string s) { return Uri.EscapeDataString(s); }
		/// <summary>
		/// The encoding e is ignored; Unity escapes with it.
		/// </summary>
		public static string EscapeURL(string s, Encoding e) { return Uri.EscapeDataString(s); }
		public static string UnEscapeURL(string s) { return Uri.UnescapeDataString(s.Replace('+', ' ')); }

		public void Dispose() { }
	}
}
