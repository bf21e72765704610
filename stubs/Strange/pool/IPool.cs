// Replacement for StrangeIoC's pool interface.
using strange.framework.api;

namespace strange.extensions.pool.api
{
	public interface IPool<T>
	{
		/// <summary>Makes new instances when the pool is empty.</summary>
		IInstanceProvider instanceProvider { get; set; }

		/// <summary>An instance from the pool, or a new one from the instance provider.</summary>
		T GetInstance();

		/// <summary>Gives an instance back (an IPoolable is restored first).</summary>
		void ReturnInstance(T value);
	}
}
