namespace RalveZa 
{
	/**
	 * <summary>Service used to hold key-value data, but in a cloud format. CloudData has similar behavior to Unity's PlayerPrefs with
	 * few differences, namely that GetString is replaced with RequestValue. In addition, ICloudDataService also does not block in its
	 * initialization. Rather, it notifies once the initialization is complete by calling its `Ready` event.</summary>
	 */
	public interface ICloudDataService
	{
		/**
		* <summary>Determines whether or not the cloud has initialized with data.</summary>
		* <return>True if the cloud has retrieved data and can satisfy reads. False if the cloud has not initialized with data.</return>
		* */
		bool ready { get; }

		/** <summary>Performs any initialization necessary, such as downloading data.</summary> */
		void Init();

		/**
		 * <summary>Sets a key/value pairing.</summary>
		 * <param name="key">The key to set.</param>
		 * <param name="value">The value to set the key to.</param>
		*/
		void SetString(string key, string value);

		/**
		 * <summary>Sets a key/value pairing.</summary>
		 * <param name="key">The key to set.</param>
		 * <param name="value">The value to set the key to.</param>
		 */
		void SetFloat(string key, float value);

		/**
		 * <summary>Sets a key/value pairing.</summary>
		 * <param name="key">The key to set.</param>
		 * <param name="value">The value to set the key to.</param>
		 */ 
		void SetBytes(string key, byte[] value);

		/**
		 * <summary>Requests the value at a specified key. Callback is receieved in ValueRequestCompleted.</summary>
		 * <param name="key">The key to retrieve.</param>
		 */ 
		void RequestValue(string key);

	}
}
