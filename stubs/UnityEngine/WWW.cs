// Plain stand-in of the Unity engine (UnityEngine.dll) for building and running the game's scripts without Unity:
// WWW - downloads for real with HttpClient on a background task (file:// URLs read the file); WWWForm.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using System.Web;

namespace UnityEngine
{
	public class WWW : IDisposable
	{
		static readonly HttpClient s_client = new HttpClient();
		readonly string m_url;
		byte[] m_bytes = new byte[0];
		string m_error;
		volatile bool m_done;
		AssetBundle m_assetBundle;

		public WWW(string url) : this(url, null, null) { }
		public WWW(string url, WWWForm form) : this(url, form.data, form.headers) { }
		WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			m_url = url;
			Task.Run(() => Fetch(postData, headers));
		}

		async Task Fetch(byte[] postData, Dictionary<string, string> headers)
		{
			try
			{
				if (m_url.StartsWith("file://"))
				{
					m_bytes = File.ReadAllBytes(Uri.UnescapeDataString(m_url.Substring("file://".Length)));
				}
				else
				{
					HttpRequestMessage request = new HttpRequestMessage(postData != null ? HttpMethod.Post : HttpMethod.Get, m_url);
					if (postData != null)
					{
						request.Content = new ByteArrayContent(postData);
						foreach (KeyValuePair<string, string> h in headers)
							request.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
					}
					using (HttpResponseMessage response = await s_client.SendAsync(request))
					{
						m_bytes = await response.Content.ReadAsByteArrayAsync();
						if (!response.IsSuccessStatusCode) m_error = (int)response.StatusCode + " " + response.ReasonPhrase;
					}
				}
			}
			catch (Exception e)
			{
				m_error = e.Message;
			}
			m_done = true;
		}

		public string url { get { return m_url; } }
		public bool isDone { get { return m_done; } }
		/// <summary>
		/// Progress jumps from 0 straight to 1 when the download ends. Unity's WWW reports the
		/// fraction downloaded so far.
		/// </summary>
		public float progress { get { return m_done ? 1f : 0f; } }
		public string error { get { return m_done ? m_error : null; } }
		public byte[] bytes { get { return m_done ? m_bytes : new byte[0]; } }
		public string text { get { return Encoding.UTF8.GetString(bytes); } }
		// a downloaded bundle is a blank stand-in: there is no engine to read it
		public AssetBundle assetBundle
		{
			get
			{
				if (!m_done || m_error != null) return null;
				if (m_assetBundle == null) m_assetBundle = new AssetBundle();
				return m_assetBundle;
			}
		}
		public void Dispose() { }

		// '+' for a space and %XX for other reserved bytes; UnEscapeURL is its inverse
		public static string EscapeURL(string s) { return EscapeURL(s, Encoding.UTF8); }
		public static string EscapeURL(string s, Encoding e) { return HttpUtility.UrlEncode(s, e); }
		public static string UnEscapeURL(string s) { return UnEscapeURL(s, Encoding.UTF8); }
		public static string UnEscapeURL(string s, Encoding e) { return HttpUtility.UrlDecode(s, e); }
	}

	public sealed class WWWForm
	{
		readonly List<string> m_names = new List<string>();
		readonly List<byte[]> m_values = new List<byte[]>();
		readonly List<bool> m_binary = new List<bool>();
		readonly string m_boundary = Guid.NewGuid().ToString("N");

		public void AddField(string fieldName, string value) { Add(fieldName, Encoding.UTF8.GetBytes(value), false); }
		public void AddBinaryData(string fieldName, byte[] contents) { Add(fieldName, contents, true); }
		void Add(string name, byte[] value, bool binary)
		{
			m_names.Add(name);
			m_values.Add(value);
			m_binary.Add(binary);
		}

		bool Multipart { get { return m_binary.Contains(true); } }

		public Dictionary<string, string> headers
		{
			get
			{
				Dictionary<string, string> h = new Dictionary<string, string>();
				h["Content-Type"] = Multipart ? "multipart/form-data; boundary=\"" + m_boundary + "\"" : "application/x-www-form-urlencoded";
				return h;
			}
		}

		public byte[] data
		{
			get
			{
				MemoryStream s = new MemoryStream();
				for (int i = 0; i < m_names.Count; i++)
				{
					if (!Multipart)
					{
						Write(s, (i > 0 ? "&" : "") + HttpUtility.UrlEncode(m_names[i]) + "=" + HttpUtility.UrlEncode(m_values[i]));
						continue;
					}
					Write(s, "--" + m_boundary + "\r\nContent-Disposition: form-data; name=\"" + m_names[i] + "\"");
					Write(s, m_binary[i] ? "; filename=\"file.dat\"\r\nContent-Type: application/octet-stream\r\n\r\n" : "\r\nContent-Type: text/plain; charset=\"utf-8\"\r\n\r\n");
					s.Write(m_values[i], 0, m_values[i].Length);
					Write(s, "\r\n");
				}
				if (Multipart) Write(s, "--" + m_boundary + "--\r\n");
				return s.ToArray();
			}
		}
		static void Write(Stream s, string text)
		{
			byte[] b = Encoding.UTF8.GetBytes(text);
			s.Write(b, 0, b.Length);
		}
	}
}
