// Replacement for websocket-sharp (its served package lacks the constructor WebSocketManager calls): hands on to System.Net.WebSockets.ClientWebSocket.
using System;
using System.IO;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace WebSocketSharp
{
	public class MessageEventArgs : EventArgs
	{
		public string Data { get; internal set; }
	}

	public class ErrorEventArgs : EventArgs
	{
		public string Message { get; internal set; }
	}

	public class CloseEventArgs : EventArgs
	{
		public ushort Code { get; internal set; }
		public string Reason { get; internal set; }
	}

	public class WebSocket
	{
		readonly Uri uri;
		readonly string token;
		readonly string secureId;
		readonly string cookie;
		ClientWebSocket socket;

		public string Origin;
		public event EventHandler OnOpen;
		public event EventHandler<MessageEventArgs> OnMessage;
		public event EventHandler<ErrorEventArgs> OnError;
		public event EventHandler<CloseEventArgs> OnClose;

		// token, secureId and cookie go with the handshake as the headers "token", "secureId" and "Cookie"; the int is unused.
		public WebSocket(string url, int unused, string token, string secureId, string cookie)
		{
			uri = new Uri(url);
			this.token = token;
			this.secureId = secureId;
			this.cookie = cookie;
		}

		/// <summary>
		/// Only the socket state is checked, unlike websocket-sharp, whose IsAlive sends a ping to
		/// test the connection.
		/// </summary>
		public bool IsAlive
		{
			get { return socket != null && socket.State == WebSocketState.Open; }
		}

		// Synchronous as websocket-sharp's: OnOpen on the caller's thread, then a background loop raises the other events.
		public void Connect()
		{
			socket = new ClientWebSocket();
			socket.Options.RemoteCertificateValidationCallback = (sender, cert, chain, errors) => true;
			if (!string.IsNullOrEmpty(Origin))
				socket.Options.SetRequestHeader("Origin", Origin);
			if (!string.IsNullOrEmpty(token))
				socket.Options.SetRequestHeader("token", token);
			if (!string.IsNullOrEmpty(secureId))
				socket.Options.SetRequestHeader("secureId", secureId);
			if (!string.IsNullOrEmpty(cookie))
				socket.Options.SetRequestHeader("Cookie", cookie);
			try
			{
				socket.ConnectAsync(uri, CancellationToken.None).GetAwaiter().GetResult();
			}
			catch (Exception e)
			{
				Fail(e);
				return;
			}
			if (OnOpen != null)
				OnOpen(this, EventArgs.Empty);
			ClientWebSocket current = socket;
			Task.Run(() => Receive(current));
		}

		async Task Receive(ClientWebSocket current)
		{
			var buffer = new byte[8192];
			try
			{
				while (true)
				{
					var message = new MemoryStream();
					WebSocketReceiveResult result;
					do
					{
						result = await current.ReceiveAsync(new ArraySegment<byte>(buffer), CancellationToken.None);
						message.Write(buffer, 0, result.Count);
					}
					while (!result.EndOfMessage);
					if (result.MessageType == WebSocketMessageType.Close)
					{
						if (current == socket)
							Closed((ushort)(result.CloseStatus ?? WebSocketCloseStatus.Empty), result.CloseStatusDescription);
						if (current.State == WebSocketState.CloseReceived)
							await current.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, string.Empty, CancellationToken.None).ContinueWith(t => t.Exception);
						return;
					}
					// Binary messages are dropped and only text raises OnMessage, unlike
					// websocket-sharp, which raises it for binary data too.
					if (result.MessageType == WebSocketMessageType.Text && OnMessage != null)
						OnMessage(this, new MessageEventArgs { Data = Encoding.UTF8.GetString(message.ToArray()) });
				}
			}
			catch (Exception e)
			{
				if (current == socket)
					Fail(e);
			}
		}

		void Fail(Exception e)
		{
			if (OnError != null)
				OnError(this, new ErrorEventArgs { Message = e.Message });
			Closed(1006, e.Message);
		}

		void Closed(ushort code, string reason)
		{
			if (OnClose != null)
				OnClose(this, new CloseEventArgs { Code = code, Reason = reason ?? string.Empty });
		}

		public void Send(string data)
		{
			ClientWebSocket current = socket;
			if (!IsAlive)
				return;
			try
			{
				current.SendAsync(new ArraySegment<byte>(Encoding.UTF8.GetBytes(data)), WebSocketMessageType.Text, true, CancellationToken.None).GetAwaiter().GetResult();
			}
			catch (Exception e)
			{
				Fail(e);
			}
		}

		public void Close()
		{
			ClientWebSocket current = socket;
			socket = null;
			if (current == null)
				return;
			try
			{
				current.CloseAsync(WebSocketCloseStatus.NormalClosure, string.Empty, new CancellationTokenSource(2000).Token).GetAwaiter().GetResult();
			}
			catch (Exception)
			{
			}
			Closed(1000, string.Empty);
		}
	}
}
