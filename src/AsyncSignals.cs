using strange.extensions.signal.impl;
using strange.extensions.command.impl;


namespace  RalveZa{
	
	// Outs for services/commands that need to indicate sucess or failure
	
	public class AsyncSuccessSignal<TDataType> : Signal<TDataType>{}

	/// <summary>
	/// Same shape as the fail signal: a message string, then the data.
	/// </summary>
	public class AsyncTimeoutSignal<TDataType> : Signal<string, TDataType>{}


	// Collections of signals for passing in

	/// <summary>
	/// Container for the possible outcomes of an asynchronous call
	/// </summary>
	public class AsyncSignals<TDataType>
	{
		private AsyncSuccessSignal<TDataType> _successSignal;
		private AsyncFailSignal<TDataType> _failSignal;
		private AsyncTimeoutSignal<TDataType> _timeoutSignal;

	
		/// <summary>
		/// All three signals are created here and the properties have no setters, so they are never
		/// null for the life of the bundle.
		/// </summary>
		public AsyncSignals ()
		{
			_successSignal = new AsyncSuccessSignal<TDataType>(); 
			_failSignal = new AsyncFailSignal<TDataType>();
			_timeoutSignal = new AsyncTimeoutSignal<TDataType>();
		}
		

		public AsyncSuccessSignal<TDataType> successSignal
		{
			get { return this._successSignal; }
		}

		public AsyncFailSignal<TDataType> failSignal
		{
			get { return this._failSignal; }
		}

		public AsyncTimeoutSignal<TDataType> timeoutSignal
		{
			get { return this._timeoutSignal; }
		}
		
	}
}
