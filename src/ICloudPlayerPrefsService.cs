namespace RalveZa
{
	/**
	 * <summary>Service used to hold key-value data, but in a cloud format. CloudPlayerPrefs has similar behavior to Unity's PlayerPrefs with
	 * few differences, namely that GetString is replaced with RequestValue. In addition, ICloudPlayerPrefsService also does not block in its
	 * initialization. Rather, it notifies once the initialization is complete by calling its `Ready` event.</summary>
	 */
	public interface ICloudPlayerPrefsService : ICloudDataService
	{
		/**
		 * <summary>Downloads cloud playerprefs array.</summary>
		 */
		void Init(PlayerPrefsCollection playerPrefsCollection = null);
	}
}
