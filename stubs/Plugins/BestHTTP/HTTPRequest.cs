// Stand-in for BestHTTP's HTTPRequest and its enums and delegates (namespace BestHTTP): one HTTP request, sent
// for real through HttpClient on a background task. Its progress and finished callbacks run from the Unity frame
// loop; it is also an IEnumerator that keeps going until the request is done.
using System;
using System.Collections;
using System.Threading;
using BestHTTP.Forms;

namespace BestHTTP
{
	public enum HTTPMethods
	{
		Get,
		Post
	}

	public enum HTTPRequestStates
	{
		/// <summary>Made, not sent yet.</summary>
		Initial,
		/// <summary>Sent, waiting for a free connection.</summary>
		Queued,
		/// <summary>On the wire.</summary>
		Processing,
		/// <summary>A response arrived (whatever its status code).</summary>
		Finished,
		/// <summary>No response: the connection was refused or broke; see Exception.</summary>
		Error,
		/// <summary>Dropped before it finished.</summary>
		Aborted,
		/// <summary>No connection within the connect timeout.</summary>
		ConnectionTimedOut,
		/// <summary>No full response within the timeout.</summary>
		TimedOut
	}

	public delegate void OnRequestFinishedDelegate(HTTPRequest originalRequest, HTTPResponse response);

	public delegate void OnDownloadProgressDelegate(HTTPRequest originalRequest, int downloaded, int downloadLength);

	public class HTTPRequest : IEnumerator
	{
		private readonly OnRequestFinishedDelegate callback;
		private HTTPFormBase form;

		// Written by the background task, read by the frame loop.
		private int downloaded;
		private int downloadLength;
		private int reportedDownloaded = -1;

		internal HTTPRequestStates finishedState;
		internal HTTPResponse finishedResponse;
		internal Exception finishedException;

		public HTTPRequest(Uri uri, HTTPMethods methodType, OnRequestFinishedDelegate callback)
		{
			if (uri == null)
			{
				throw new ArgumentNullException("uri");
			}
			Uri = uri;
			MethodType = methodType;
			this.callback = callback;
			State = HTTPRequestStates.Initial;
		}

		public Uri Uri { get; private set; }

		public HTTPMethods MethodType { get; private set; }

		/// <summary>Called from the frame loop while the response body arrives: bytes so far, and the length (0 when unknown).</summary>
		public OnDownloadProgressDelegate OnProgress;

		/// <summary>Queued requests with a higher priority get a connection first.</summary>
		public int Priority { get; set; }

		public HTTPRequestStates State { get; internal set; }

		/// <summary>Why the request ended in Error or a timeout; null otherwise.</summary>
		public Exception Exception { get; private set; }

		/// <summary>The response once Finished; null before and for every other ending.</summary>
		public HTTPResponse Response { get; private set; }

		/// <summary>The request body and its content type.</summary>
		public void SetForm(HTTPFormBase form)
		{
			this.form = form;
		}

		/// <summary>Queues the request; it goes out as soon as a connection to its server is free.</summary>
		public HTTPRequest Send()
		{
			if (State == HTTPRequestStates.Initial)
			{
				HTTPManager.SendRequest(this);
			}
			return this;
		}

		internal bool IsDone
		{
			get { return State >= HTTPRequestStates.Finished; }
		}

		internal HTTPFormBase Form
		{
			get { return form; }
		}

		internal void SetDownloadProgress(int downloadedBytes, int length)
		{
			Volatile.Write(ref downloadLength, length);
			Volatile.Write(ref downloaded, downloadedBytes);
		}

		/// <summary>Runs OnProgress when more of the body came in since the last frame.</summary>
		internal void ReportProgress()
		{
			int now = Volatile.Read(ref downloaded);
			if (now == reportedDownloaded)
			{
				return;
			}
			reportedDownloaded = now;
			if (OnProgress != null && now > 0)
			{
				OnProgress(this, now, Volatile.Read(ref downloadLength));
			}
		}

		/// <summary>Ends the request with what the background task found, then calls back.</summary>
		internal void Finish()
		{
			ReportProgress();
			Response = finishedResponse;
			Exception = finishedException;
			State = finishedState;
			if (callback != null)
			{
				callback(this, Response);
			}
		}

		internal void Drop()
		{
			State = HTTPRequestStates.Aborted;
		}

		// ---- IEnumerator: yielded in coroutines, or stepped by hand ----

		public object Current
		{
			get { return null; }
		}

		/// <summary>True while the request is not done.</summary>
		public bool MoveNext()
		{
			return !IsDone;
		}

		/// <summary>A request cannot be rewound; nothing happens.</summary>
		public void Reset()
		{
		}
	}
}
