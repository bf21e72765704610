// Plain stand-in for the GetLocalePlugin native plug-in (global namespace): the device locale is read from System.Globalization.CultureInfo.CurrentCulture, written with an underscore ("en_US"), or "en_US" when the process has no culture (invariant).
using System.Globalization;

public static class GetLocalePlugin
{
	private const string FallbackLocale = "en_US";

	/// <summary>The locale with its region, e.g. "fr_CA" ("fr" when the culture names no region).</summary>
	public static string GetLocaleIdentifier()
	{
		return GetLocaleIdentifier(true);
	}

	/// <summary>With withRegion the full locale, e.g. "fr_CA"; without, the language part alone, e.g. "fr".</summary>
	public static string GetLocaleIdentifier(bool withRegion)
	{
		string name = CultureInfo.CurrentCulture.Name;
		if (string.IsNullOrEmpty(name))
		{
			name = FallbackLocale;
		}
		name = name.Replace('-', '_');
		if (!withRegion)
		{
			int underscore = name.IndexOf('_');
			if (underscore > 0)
			{
				name = name.Substring(0, underscore);
			}
		}
		return name;
	}
}
