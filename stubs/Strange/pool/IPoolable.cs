// Replacement for StrangeIoC's poolable interface: an object a pool hands out again after Restore.
namespace strange.extensions.pool.api
{
	public interface IPoolable
	{
		/// <summary>Clears the object before it is reused.</summary>
		void Restore();

		void Retain();

		void Release();

		/// <summary>Whether the object is held and must not go back to its pool yet.</summary>
		bool retain { get; }
	}
}
