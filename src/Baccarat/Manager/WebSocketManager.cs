/*
 * Wraps one WebSocket connection for a derived manager. Connect opens it, and Send writes a JSON
 * message, optionally registering a reply handler under a callback code. Incoming frames are
 * queued from the socket's event with their arrival time. Each Update takes at most one queued
 * frame and routes it by its requestCode field, either to the matching pending handler or to
 * OnUnMatchingMessageReceived. Update also ages pending handlers so unanswered ones are dropped
 * after their timeout. Close sets CloseReady so the error and close handlers stop calling
 * OnUnexpectedClosed.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using WebSocketSharp;
using MiniJSON;
using Baccarat.Common;
using Baccarat.MessageSet;

namespace Baccarat.Manager
{
	public abstract class WebSocketManager : AbstractManager, IUpdatable
	{
		//bool
		bool CloseReady = false;

		//WebSocket
		WebSocket client;
		/// <summary>
		/// Connection parameters from the latest Connect call. They reach the socket only when
		/// Connect has to build a new client, so a reused client keeps the values it was created
		/// with.
		/// </summary>
		string serverAddress;
		string token;
		string secureId;
		string cookie;
		
		//Dictionary
		Dictionary<string, JsonEventHandlerModel> MessageCallbackDictionary = new Dictionary<string, JsonEventHandlerModel>();

		//Queue
		Queue<DateString> lastEventData = new Queue<DateString>();
		//  CallbackHandler
		public delegate void CallbackHandler();
		/// <summary>
		/// Replaced by every Connect call and invoked directly from the socket's open event, not
		/// through the Update queue.
		/// </summary>
		CallbackHandler openedCallback;

		/////////
		/////////
		/////////
		//도우미 클래스
		public class DateString
		{
			/// <summary>
			/// Stamped when the frame is queued. The round-trip time logged later therefore
			/// excludes the frames the message spent waiting in the queue.
			/// </summary>
			public DateTime dateTime;
			public string stringData;
			
			public DateString(DateTime dateTime, string stringData)
			{
				this.dateTime = dateTime;
				this.stringData = stringData;
			}
		}
		//Json Handler
		public delegate void JsonHandler(string jsonMessage);
		/// <summary>
		/// A pending request entry. It holds the reply handler, the sent text for resending, the
		/// send time for latency logging, and a countdown in seconds that Update advances each
		/// frame.
		/// </summary>
		class JsonEventHandlerModel
		{
			/// <summary>
			/// Seconds a request waits for its reply. With RetryTargetCount at 0 the entry is
			/// dropped once this runs out, for example after about 1313 frames at dt = 0.016.
			/// </summary>
			const float    	TimeOutDelay = 21f;
			/// <summary>
			/// Number of resends allowed after a timeout. At 0, DoRetry never returns the message
			/// and FrameMove reports expiry on the first timeout.
			/// </summary>
			const int      	RetryTargetCount = 0;

			float 		timeOut;
			int		restTimeOutCount;
			
			public JsonEventHandlerModel(JsonHandler eventHandler, string message)
			{
				this.eventHandler = eventHandler;
				this.timeOut = TimeOutDelay;
				this.restTimeOutCount = RetryTargetCount;
				this.message = message;
				this.SendTime = DateTime.Now;
			}
			
			public JsonHandler eventHandler{ get; private set; }
			/// <summary>
			/// Seconds since the entry was created or last retried: after 5 s of dt, timeOut is 16
			/// and this returns 5. It can slightly exceed 21 because the last decrement may push
			/// timeOut below zero.
			/// </summary>
			public float ElaspedTime{
				get{
					return TimeOutDelay - this.timeOut;
				}
			}
			public string message{ get; private set; }
			public DateTime SendTime{ get; private set; }
			
			/// <summary>
			/// Counts the timeout down by dt, and stops decrementing once it reaches zero or below.
			/// It returns true only when time has run out and no retries remain, which tells Update
			/// to remove the entry.
			/// </summary>
			public bool FrameMove(float dt)
			{
				if(timeOut > 0f )
					timeOut -= dt;
				
				return timeOut <= 0f && !(restTimeOutCount > 0);
			}
			
			/// <summary>
			/// When the timeout has expired and a retry remains, uses one up, restarts the full
			/// countdown and returns the stored message. Otherwise it returns an empty string.
			/// </summary>
			public string DoRetry(){
				if(timeOut <= 0f && restTimeOutCount > 0)
				{
					restTimeOutCount--;
					timeOut = TimeOutDelay;
					return this.message;
				}
				else
					return string.Empty;
			}
		}

		/////
		/////
		/////
		//Abstract
		protected abstract void OnUnexpectedClosed(string reason);
		/// <summary>
		/// Receives every parsed message whose requestCode has no pending entry, together with its
		/// serverStatus (an empty string when the field is absent).
		/// </summary>
		protected abstract bool OnUnMatchingMessageReceived(string json, string serverStatus);

		/////
		/////
		/////
		//Constructor
		protected WebSocketManager(MasterManager masterManager) : base(masterManager)
		{
		}

		/////
		/////
		/////
		///Frame Move
		//
		public virtual void Update(float dt)
		{
			//recv
			DateString lastJson = null;
			// The queue is filled from the socket's message event, so both sides lock it. Only one
			// frame is taken per Update, so a burst of N messages needs N calls to drain.
			lock(lastEventData)
			{
				if(lastEventData.Count > 0)
					lastJson = lastEventData.Dequeue();
			}
			// Empty frames are dequeued and discarded without reaching OnAnyMessageReceived.
			if(lastJson != null && !string.IsNullOrEmpty(lastJson.stringData))
			{
				OnWebSocketMessageReceived_Mainthread(lastJson);
			}
			
			//retry check
			var keyList = new List<string>(MessageCallbackDictionary.Keys);
			// Iterates a snapshot of the keys because entries are removed inside the loop, which
			// would otherwise break enumeration of the dictionary.
			foreach(var key in keyList)
			{
				var eventModel = MessageCallbackDictionary[key];
				if(eventModel.FrameMove(dt))
				{
					//Retry Out//////////////////
					MessageCallbackDictionary.Remove(key);
				}
				else
				{
					//Retry Check & Wait this frame
					eventModel.DoRetry();
				}
			}

		}

		//
		public void Connect(string serverAddress, string token, string secureId, string cookie, CallbackHandler openedCallback)
		{
			this.serverAddress = serverAddress;
			this.token = token;
			this.secureId = secureId;
			this.cookie = cookie;
			DCUtility.Log(masterManager.Log(this.GetType().Name + "\tWebConnection\t\t" + serverAddress));
			this.openedCallback = openedCallback;
			// The client is built and wired only once. Close sets it back to null, so the next
			// Connect after Close creates a fresh socket with the current parameters, while
			// repeated Connect calls without Close reuse the existing one.
			if(client == null)
			{
				client = new WebSocket(serverAddress, 0, token, secureId, cookie);
				client.Origin = @"http://origin.example";
				client.OnOpen += OnWebSocketOpened;
				client.OnMessage += OnWebSocketMessageReceived;
				client.OnError += OnWebSocketError;
				client.OnClose += OnWebSocketClosed;
			}
			client.Connect();
			DCUtility.Log(this.GetType().Name + "WebSocketManager.Connect() Success");
		}
		
		//
		public void Close()
		{
			// Set before the handlers are detached and not reset anywhere in this class. From here
			// on, the error and close handlers log instead of calling OnUnexpectedClosed.
			CloseReady = true;
			
			if(client != null)
			{
				client.OnOpen -= OnWebSocketOpened;
				client.OnMessage -= OnWebSocketMessageReceived;
				client.OnError -= OnWebSocketError;
				client.OnClose -= OnWebSocketClosed;
				// Only a live connection is closed. The handlers are already detached, so this
				// close does not reach OnWebSocketClosed.
				if(client.IsAlive)
					client.Close();
			}

			client = null;
		}
		
		//
		public void Send(string message,string callbackCode , JsonHandler jsonHandler)
		{
			// A pending entry under the same non-empty code is replaced, which restarts its
			// timeout and its send time. Otherwise an entry is added only when a handler is given.
			if(!string.IsNullOrEmpty(callbackCode) && MessageCallbackDictionary.ContainsKey(callbackCode))
			{
				MessageCallbackDictionary[callbackCode] = new JsonEventHandlerModel(jsonHandler, message);
			}
			
			else if(jsonHandler != null)
			{
				MessageCallbackDictionary.Add(callbackCode, new JsonEventHandlerModel(jsonHandler, message));
			}
			
			Debug.Log(masterManager.Log(this.GetType().Name + "\tSend->\t\t" + message));
			// With no client the message is logged but not sent, while any handler registered
			// above still waits and then times out.
			if(client != null)
				client.Send(message);
		}

		//
		public void RemoveAllLastEventData()
		{
			// Drops frames that Update has not processed yet, so neither a pending handler nor
			// OnUnMatchingMessageReceived ever sees them.
			lock(lastEventData)
				lastEventData.Clear();
		}

		/////
		/////
		/////
		///Private
		//
		protected virtual void OnWebSocketOpened(object sender, EventArgs e)
		{
			if(openedCallback != null)
				openedCallback();
		}
		
		//
		void OnWebSocketMessageReceived(object sender, MessageEventArgs e)
		{
			// Only stamps and queues the text, so parsing and handler calls happen later inside
			// Update.
			lock(lastEventData)
				lastEventData.Enqueue(new DateString(DateTime.Now, e.Data));
		}
		
		//
		void OnWebSocketMessageReceived_Mainthread(DateString dateString)
		{
			string message = dateString.stringData;
			
			// Called for every non-empty frame before parsing, so it also fires for text that
			// fails to parse.
			OnAnyMessageReceived();
			
			var msgDictionary = (Dictionary<string,object>)Json.Deserialize(message);
			string serverStatus = string.Empty;
			string requestCode = string.Empty;
			if(msgDictionary == null)
				return;
			if(msgDictionary.ContainsKey("serverStatus"))
				serverStatus = msgDictionary["serverStatus"] + string.Empty;
			if(msgDictionary.ContainsKey("requestCode"))
				requestCode = msgDictionary["requestCode"] + string.Empty;
			
			if(MessageCallbackDictionary.ContainsKey(requestCode))
			{
				var eventModel = MessageCallbackDictionary[requestCode];
				// Latency uses the arrival stamp, not the processing time. For example, a request
				// sent at 10.000 s with a reply queued at 10.120 s logs 120 ms, however long the
				// frame sat in the queue.
				double resultTime = (dateString.dateTime - eventModel.SendTime).TotalMilliseconds;
				Debug.Log(masterManager.Log(this.GetType().Name + "\t<-Recv\t" + string.Format("{0:0}", resultTime) + " ms\t" + message));
				// The entry is removed before its handler runs, so the handler can Send again
				// under the same code and register a fresh entry.
				MessageCallbackDictionary.Remove(requestCode);
				eventModel.eventHandler(message);
			}
			else
			{
				DCUtility.Log(masterManager.Log(this.GetType().Name + "\t<-Recv\tBroadcast\t" + message));
				OnUnMatchingMessageReceived(message, serverStatus);
			}
		}
		
		//
		protected void OnWebSocketError (object sender, ErrorEventArgs e)
		{
			// While CloseReady is false, every socket error is reported as an unexpected close.
			if(CloseReady == false)
				OnUnexpectedClosed("Error\t" + e.Message);
		}
		
		//
		protected void OnWebSocketClosed (object sender, CloseEventArgs e)
		{
			if(CloseReady == false)
			{
				OnUnexpectedClosed("Closed\t" + "Code = " + e.Code + ", Reason = " + e.Reason);
			}
			else
				Debug.Log(masterManager.Log(this.GetType().Name + "\tConnection\tClosed"));
		}

		//////////
		//////////
		//////////
		//Virtual
		protected virtual void OnAnyMessageReceived(){}
	}
}
