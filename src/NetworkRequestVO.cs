/*
 * Base for typed network requests. It holds callbacks and routing metadata for a response type
 * TResponseVO. Members marked JsonIgnore stay out of the serialized body, while reflect and any
 * subclass fields go into it. Subclasses supply version, method and the session-token requirement.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Facebook.Unity;
using UnityEngine;

namespace RalveZa
{
	public abstract class NetworkRequestVO<TResponseVO> where TResponseVO : NetworkResponseVO
	{
		[JsonIgnore] public Action<TResponseVO> onComplete;
		[JsonIgnore] public Action<TResponseVO> onSuccess;
		[JsonIgnore] public Action<TResponseVO> onFailure;
        [JsonIgnore] public abstract int version { get; }
        [JsonIgnore] public abstract string method { get; }
        [JsonIgnore] public abstract RequiresSessionToken requiresSessionToken { get; }
		[JsonIgnore] public virtual bool logsToConsole { get { return true; } }
		[JsonIgnore] public virtual bool sendsCallStats { get { return true; } }
        [JsonIgnore] public virtual bool trackProgress { get { return true; } }

        [JsonIgnore] public NetworkRequestPriority priority = NetworkRequestPriority.DEFAULT;
        [JsonIgnore] public long progressHandlingTime = NetworkService.PROGRESS_HANDLING_NEVER;

		/// <summary>
		/// Unlike the members above it, this field is serialized.
		/// </summary>
		public string reflect;

		protected NetworkRequestVO(){}

		public int GetRequestPriorityInt()
		{
			return (int)this.priority;
		}

		/// <summary>
		/// A null string comes back as null rather than being escaped; any other value is
		/// percent-encoded by Uri.EscapeDataString.
		/// </summary>
		protected string Escape(string str) {
			if (str == null) {
				return null;
			}
			return Uri.EscapeDataString(str);
		}

		/// <summary>
		/// Escapes each element into a new list; a null list returns null.
		/// </summary>
		protected List<string> Escape(List<string> listToEscape) {
			if (listToEscape != null) {
				return listToEscape.ConvertAll(delegate(string item) {
					return Uri.EscapeDataString(item);
				});
			} else {
				return null;
			}
		}
	}
}
