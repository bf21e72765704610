// Stand-in for Unity's coroutine types (YieldInstruction, Coroutine, WaitForSeconds, WaitForEndOfFrame, AsyncOperation) and the scheduler that resumes them each frame.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal enum Wait
		{
			None,
			NextFrame,
			Seconds,
			EndOfFrame,
			Child,
			Poll
		}

		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string methodName;
		internal bool done;
		internal Wait wait;
		internal int resumeFrame;
		internal float resumeTime;
		internal Func<bool> poll;
		internal Coroutine child;
		internal bool childIsImplicit;
		internal readonly List<Coroutine> waiters = new List<Coroutine>();

		internal Coroutine()
		{
		}
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	public class AsyncOperation : YieldInstruction
	{
		internal bool done;
		internal float progressValue;

		public bool isDone
		{
			get { return done; }
		}

		public float progress
		{
			get { return done ? 1f : progressValue; }
		}

		public int priority { get; set; }
	}

	/// <summary>Runs coroutine steps and decides when each resumes.</summary>
	internal static class CoroutineScheduler
	{
		private static readonly List<Coroutine> running = new List<Coroutine>();

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			Coroutine c = new Coroutine();
			c.owner = owner;
			c.routine = routine;
			c.methodName = methodName;
			running.Add(c);
			Step(c);
			return c;
		}

		private static void Step(Coroutine c)
		{
			if (c.done)
			{
				return;
			}
			c.wait = Coroutine.Wait.None;
			object current;
			try
			{
				if (!c.routine.MoveNext())
				{
					Finish(c);
					return;
				}
				current = c.routine.Current;
			}
			catch (Exception e)
			{
				Debug.LogException(e, c.owner);
				Finish(c);
				return;
			}
			if (c.done)
			{
				return;
			}
			SetWait(c, current);
		}

		private static void SetWait(Coroutine c, object current)
		{
			c.resumeFrame = Time.frameCount + 1;
			c.child = null;
			c.childIsImplicit = false;
			if (current == null)
			{
				c.wait = Coroutine.Wait.NextFrame;
			}
			else if (current is WaitForSeconds)
			{
				c.wait = Coroutine.Wait.Seconds;
				c.resumeTime = Time.time + ((WaitForSeconds)current).seconds;
			}
			else if (current is WaitForEndOfFrame)
			{
				c.wait = Coroutine.Wait.EndOfFrame;
				c.resumeFrame = EngineLoop.BeforeEndOfFrame ? Time.frameCount : Time.frameCount + 1;
			}
			else if (current is Coroutine)
			{
				WaitFor(c, (Coroutine)current, false);
			}
			else if (current is AsyncOperation)
			{
				AsyncOperation operation = (AsyncOperation)current;
				c.wait = Coroutine.Wait.Poll;
				c.poll = () => operation.isDone;
			}
			else if (current is WWW)
			{
				WWW www = (WWW)current;
				c.wait = Coroutine.Wait.Poll;
				c.poll = () => www.isDone;
			}
			else if (current is IEnumerator)
			{
				Coroutine nested = new Coroutine();
				nested.owner = c.owner;
				nested.routine = (IEnumerator)current;
				running.Add(nested);
				Step(nested);
				WaitFor(c, nested, true);
			}
			else
			{
				c.wait = Coroutine.Wait.NextFrame;
			}
		}

		private static void WaitFor(Coroutine c, Coroutine other, bool isImplicit)
		{
			if (other.done)
			{
				c.wait = Coroutine.Wait.NextFrame;
				return;
			}
			c.wait = Coroutine.Wait.Child;
			c.child = other;
			c.childIsImplicit = isImplicit;
			other.waiters.Add(c);
		}

		private static void Finish(Coroutine c)
		{
			if (c.done)
			{
				return;
			}
			c.done = true;
			running.Remove(c);
			Coroutine[] waiters = c.waiters.ToArray();
			c.waiters.Clear();
			foreach (Coroutine w in waiters)
			{
				if (!w.done && w.wait == Coroutine.Wait.Child && w.child == c)
				{
					Step(w);
				}
			}
		}

		private static void Kill(Coroutine c)
		{
			if (c.done)
			{
				return;
			}
			c.done = true;
			running.Remove(c);
			if (c.wait == Coroutine.Wait.Child && c.childIsImplicit && c.child != null)
			{
				Kill(c.child);
			}
			foreach (Coroutine w in c.waiters)
			{
				if (!w.done && w.wait == Coroutine.Wait.Child && w.child == c)
				{
					w.wait = Coroutine.Wait.NextFrame;
					w.resumeFrame = Time.frameCount + 1;
				}
			}
			c.waiters.Clear();
		}

		internal static void Stop(MonoBehaviour owner, IEnumerator routine)
		{
			foreach (Coroutine c in running.ToArray())
			{
				if (c.owner == (object)owner && c.routine == routine)
				{
					Kill(c);
				}
			}
		}

		internal static void Stop(MonoBehaviour owner, Coroutine routine)
		{
			if (routine != null && routine.owner == (object)owner)
			{
				Kill(routine);
			}
		}

		internal static void Stop(MonoBehaviour owner, string methodName)
		{
			foreach (Coroutine c in running.ToArray())
			{
				if (c.owner == (object)owner && c.methodName == methodName)
				{
					Kill(c);
				}
			}
		}

		internal static void StopAll(MonoBehaviour owner)
		{
			foreach (Coroutine c in running.ToArray())
			{
				if (c.owner == (object)owner)
				{
					Kill(c);
				}
			}
		}

		/// <summary>Resumes the coroutines waiting for a frame, for time, or for an operation to finish.</summary>
		internal static void ResumeFrame()
		{
			foreach (Coroutine c in running.ToArray())
			{
				if (c.done || c.resumeFrame > Time.frameCount)
				{
					continue;
				}
				bool ready;
				switch (c.wait)
				{
					case Coroutine.Wait.NextFrame:
						ready = true;
						break;
					case Coroutine.Wait.Seconds:
						ready = Time.time >= c.resumeTime;
						break;
					case Coroutine.Wait.Poll:
						ready = c.poll();
						break;
					default:
						ready = false;
						break;
				}
				if (ready)
				{
					Step(c);
				}
			}
		}

		internal static void ResumeEndOfFrame()
		{
			foreach (Coroutine c in running.ToArray())
			{
				if (!c.done && c.wait == Coroutine.Wait.EndOfFrame && c.resumeFrame <= Time.frameCount)
				{
					Step(c);
				}
			}
		}

		internal static void Clear()
		{
			running.Clear();
		}
	}
}
