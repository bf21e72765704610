/*
 * Runs a Unity WWW download as an enumerator and, when it ends, calls onSuccess with the text or
 * onFailure with the text and the error. The WWW object is created the first time Current is read,
 * so the runner must read Current before the download begins; until then MoveNext keeps returning
 * true. Setting cancel disposes of the download at the next step.
 */
using System;
using System.Collections;
using UnityEngine;

namespace RalveZa
{
	public class WWWOperation : IEnumerator
	{
		protected string _url;

		protected WWW _www;

		public System.Action<string> onSuccess;

		public Action<string, string> onFailure;

		public bool cancel { get; set; }

		public virtual float progress
		{
			get
			{
				// Example: 300 of 1200 bytes gives 0.25; it returns 0 whenever the download has an
				// error.
				return (_www.error != null) ? 0f : ((float)_www.bytesDownloaded / (float)_www.size);
			}
		}

		public object Current
		{
			get
			{
				if (_www == null)
				{
					_www = CreateWWW(_url);
				}
				return _www;
			}
		}

		public WWWOperation(string url)
		{
			_url = url;
		}

		public virtual bool MoveNext()
		{
			// Cancelling disposes of the download and ends the enumerator without calling either
			// callback.
			if (cancel)
			{
				if (_www != null)
				{
					_www.Dispose();
					_www = null;
				}
				return false;
			}
			if (_www == null)
			{
				return true;
			}
			if (_www.error != null)
			{
				// On error, the response text is empty when no bytes have arrived; otherwise the
				// partial text is passed with the error.
				Response(_www.bytesDownloaded == 0 ? string.Empty : _www.text, _www.error);
				_www.Dispose();
				return false;
			}
			if (_www.isDone)
			{
				Response(_www.text, _www.error);
				_www.Dispose();
				return false;
			}
			return true;
		}

		public virtual void Reset()
		{
			if (_www != null)
			{
				_www.Dispose();
			}
			// Starts a fresh download unless the operation has been cancelled.
			if (!cancel)
			{
				_www = CreateWWW(_url);
			}
		}

		protected virtual WWW CreateWWW(string url)
		{
			return new WWW(url);
		}

		protected virtual void Response(string response, string error)
		{
			// A null or empty error counts as success, and each callback is optional.
			if (string.IsNullOrEmpty(error))
			{
				if (onSuccess != null)
				{
					onSuccess(response);
				}
			}
			else if (onFailure != null)
			{
				onFailure(response, error);
			}
		}
	}
}
