// Plain stand-in for Stan's Assets iOS Native's iCloudData (global namespace): one key's value from the cloud store, readable as bytes, text or number; nothing here fetches one.
using System.Globalization;
using System.Text;

public class iCloudData
{
	public iCloudData(string key, byte[] bytesValue)
	{
		this.key = key;
		this.bytesValue = bytesValue;
	}

	public string key { get; private set; }

	public byte[] bytesValue { get; private set; }

	public bool IsEmpty
	{
		get { return bytesValue == null || bytesValue.Length == 0; }
	}

	/// <summary>The value as UTF-8 text; empty when there is none.</summary>
	public string stringValue
	{
		get { return IsEmpty ? string.Empty : Encoding.UTF8.GetString(bytesValue); }
	}

	/// <summary>The text read as a number; 0 when it is not one.</summary>
	public float floatValue
	{
		get
		{
			float value;
			return float.TryParse(stringValue, NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : 0f;
		}
	}
}
