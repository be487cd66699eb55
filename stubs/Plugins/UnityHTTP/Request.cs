// Plain replacement of the UnityHTTP library (namespace HTTP): an HTTP request that Send() runs on a
// background task with one shared HttpClient. When it ends, isDone is true and either response
// (any status, 404 included) or exception (no answer: connection failure, bad URI...) is set.
using System;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;

namespace HTTP
{
	public class Request
	{
		private static readonly HttpClient s_client = new HttpClient();

		public string method = "GET";
		public string uri;
		public byte[] bytes;
		public string contentType;
		public bool isKeepAlive = true;

		public Response response;
		public Exception exception;

		private volatile bool m_is_done;
		private volatile bool m_chunked;
		private float m_progress;

		public Request(string method, string uri)
		{
			this.method = method;
			this.uri = uri;
		}

		public Request(string method, string uri, bool isKeepAlive)
		{
			this.method = method;
			this.uri = uri;
			this.isKeepAlive = isKeepAlive;
		}

		/// <summary>
		/// A POST of the form's fields.
		/// </summary>
		public Request(string uri, WWWForm form)
		{
			this.method = "POST";
			this.uri = uri;
			this.bytes = form.data;
			if (form.headers.ContainsKey("Content-Type")) contentType = form.headers["Content-Type"];
		}

		public bool isDone { get { return m_is_done; } }

		/// <summary>
		/// Whether the body comes in chunks of unknown total length.
		/// </summary>
		public bool Chunked { get { return m_chunked; } }

		/// <summary>
		/// Share of the body read so far, 0 to 1 (stays 0 while the length is unknown).
		/// </summary>
		public float ReadStreamProgress { get { return Volatile.Read(ref m_progress); } }

		public void Send()
		{
			m_is_done = false;
			response = null;
			exception = null;
			m_progress = 0f;
			Task.Run(Run);
		}

		private async Task Run()
		{
			try
			{
				HttpRequestMessage req = new HttpRequestMessage(new HttpMethod(method), new Uri(uri));
				if (!isKeepAlive) req.Headers.ConnectionClose = true;
				if (bytes != null)
				{
					req.Content = new ByteArrayContent(bytes);
					if (contentType != null) req.Content.Headers.ContentType = MediaTypeHeaderValue.Parse(contentType);
				}
				using (HttpResponseMessage res = await s_client.SendAsync(req, HttpCompletionOption.ResponseHeadersRead))
				{
					long? length = res.Content.Headers.ContentLength;
					m_chunked = res.Headers.TransferEncodingChunked == true;
					MemoryStream body = new MemoryStream();
					using (Stream s = await res.Content.ReadAsStreamAsync())
					{
						byte[] buf = new byte[8192];
						int n;
						while ((n = await s.ReadAsync(buf, 0, buf.Length)) > 0)
						{
							body.Write(buf, 0, n);
							if (length.HasValue && length.Value > 0)
							{
								Volatile.Write(ref m_progress, (float)body.Length / length.Value);
							}
						}
					}
					response = new Response((int)res.StatusCode, body.ToArray());
				}
			}
			catch (Exception e)
			{
				exception = e;
			}
			m_is_done = true;
		}
	}
}
