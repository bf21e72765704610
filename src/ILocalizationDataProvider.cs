using System;

namespace RalveZa
{
	/**
	 * <summary>A service for providing localized string data.</summary>
	 */
	public interface ILocalizationDataProvider : IGameDataProvider, IKeyedGameDataProvider<LocalizationManifestFileVO>
	{
		/// <summary>
		/// Locale files are listed in this manifest.
		/// </summary>
		ManifestVO<LocalizationManifestFileVO> manifest { get; }
		/// <summary>
		/// Loads the current locale, and the callback reports success and a string.
		/// </summary>
		void LoadLocale(Action<Boolean, String> completeCallback = null);
	}
}
