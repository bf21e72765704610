namespace RalveZa
{
	/// <summary>
	/// Holders that each thread may use without locking.
	/// </summary>
	public static class ThreadSafe
	{
		[System.ThreadStatic]
		static System.Random _random;

		/// <summary>
		/// A random generator of the calling thread's own.
		/// </summary>
		public static System.Random Random
		{
			get { return _random ?? (_random = new System.Random()); }
		}
	}
}
