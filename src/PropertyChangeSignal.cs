using strange.extensions.signal.impl;

namespace  RalveZa{
	/// <summary>
	/// One payload type serves every property, so listeners filter on property and, when shared, on
	/// source.
	/// </summary>
	public class PropertyChangeSignal : Signal<PropertyChangeSignalData>{}

	public class PropertyChangeSignalData
	{
		/// <summary>
		/// The old and new values are boxed as object, so listeners must cast them to the
		/// property's type.
		/// </summary>
		public PropertyChangeSignalData(string property, object oldValue, object newValue, object source)
		{
			this.property = property;
			this.oldValue = oldValue;
			this.newValue = newValue;
			this.source = source;
		}

		//===============================================

		public string property {get;set;}
		public object oldValue {get;set;}
		public object newValue {get;set;}

		/// <summary>
		/// The optional property that can be used to identify the model that generated this signal if this signal is
		/// shared across all model contexts.
		/// </summary>
		public object source {get;set;}
	}
}
