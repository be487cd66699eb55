// Plain replacement of the UnityHTTP library's WebSocket (namespace HTTP), over
// System.Net.WebSockets.ClientWebSocket. Texts received in the background wait in a queue until the
// Dispatcher() coroutine hands them to OnTextMessageRecv on the frame loop.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.IO;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;

namespace HTTP
{
	public class WebSocket
	{
		public Action<string> OnTextMessageRecv;

		private readonly ClientWebSocket m_socket = new ClientWebSocket();
		private readonly ConcurrentQueue<string> m_received = new ConcurrentQueue<string>();
		private readonly object m_lock = new object();
		private Task m_connect;
		private Task m_send_chain = Task.CompletedTask;
		private volatile bool m_closed;
		private Exception m_error;

		/// <summary>
		/// Opens the socket (http:// and https:// become ws:// and wss://) and starts receiving.
		/// </summary>
		public void Connect(string uri)
		{
			if (uri.StartsWith("http://")) uri = "ws://" + uri.Substring(7);
			else if (uri.StartsWith("https://")) uri = "wss://" + uri.Substring(8);
			m_connect = m_socket.ConnectAsync(new Uri(uri), CancellationToken.None);
			Task.Run(Receive);
		}

		/// <summary>
		/// Sends a text once the socket is open, after the texts sent before it.
		/// </summary>
		public void Send(string s)
		{
			if (m_connect == null) throw new InvalidOperationException("WebSocket.Send before Connect");
			lock (m_lock)
			{
				m_send_chain = SendAfter(m_send_chain, s);
			}
		}

		/// <summary>
		/// Coroutine: each frame, hands the received texts to OnTextMessageRecv. It ends once the
		/// socket has closed and every text is handed over.
		/// </summary>
		public IEnumerator Dispatcher()
		{
			while (true)
			{
				string text;
				while (m_received.TryDequeue(out text))
				{
					if (OnTextMessageRecv != null) OnTextMessageRecv(text);
				}
				if (m_closed && m_received.IsEmpty)
				{
					if (m_error != null) Debug.LogError("WebSocket: " + m_error.Message);
					yield break;
				}
				yield return null;
			}
		}

		private async Task SendAfter(Task previous, string s)
		{
			await previous;
			try
			{
				await m_connect;
				byte[] data = Encoding.UTF8.GetBytes(s);
				await m_socket.SendAsync(new ArraySegment<byte>(data), WebSocketMessageType.Text, true, CancellationToken.None);
			}
			catch (Exception e)
			{
				if (m_error == null) m_error = e;
			}
		}

		private async Task Receive()
		{
			try
			{
				await m_connect;
				byte[] buf = new byte[8192];
				MemoryStream message = new MemoryStream();
				while (m_socket.State == WebSocketState.Open)
				{
					WebSocketReceiveResult r = await m_socket.ReceiveAsync(new ArraySegment<byte>(buf), CancellationToken.None);
					if (r.MessageType == WebSocketMessageType.Close) break;
					message.Write(buf, 0, r.Count);
					if (!r.EndOfMessage) continue;
					if (r.MessageType == WebSocketMessageType.Text)
					{
						m_received.Enqueue(Encoding.UTF8.GetString(message.ToArray()));
					}
					message.SetLength(0);
				}
			}
			catch (Exception e)
			{
				if (m_error == null) m_error = e;
			}
			m_closed = true;
		}
	}
}
