// Replacement for StrangeIoC's pool: keeps returned instances and hands them out again; new ones come from the instance provider.
using System;
using System.Collections.Generic;
using strange.extensions.pool.api;
using strange.framework.api;

namespace strange.extensions.pool.impl
{
	public class Pool<T> : IPool<T>
	{
		private readonly Stack<T> instances = new Stack<T>();
		private readonly HashSet<object> pooled = new HashSet<object>(ReferenceEqualityComparer.Instance);

		public Pool()
		{
		}

		/// <summary>Injected when the pool itself comes from the injection binder (the context binds IInstanceProvider to it).</summary>
		[Inject]
		public IInstanceProvider instanceProvider { get; set; }

		public T GetInstance()
		{
			if (instances.Count > 0)
			{
				T instance = instances.Pop();
				pooled.Remove(instance);
				return instance;
			}
			if (instanceProvider == null)
			{
				throw new InvalidOperationException("Pool<" + typeof(T).Name + "> has no instanceProvider to make new instances");
			}
			return instanceProvider.GetInstance<T>();
		}

		public void ReturnInstance(T value)
		{
			if (value == null || pooled.Contains(value))
			{
				return;
			}
			IPoolable poolable = value as IPoolable;
			if (poolable != null)
			{
				poolable.Restore();
			}
			pooled.Add(value);
			instances.Push(value);
		}
	}
}
