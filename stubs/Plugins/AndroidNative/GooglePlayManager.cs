// Plain stand-in for Stan's Assets Android Native's GooglePlayManager (global namespace): Google Play games are not rebuilt; nobody is ever connected, so player is null.
public class GooglePlayManager
{
	private static GooglePlayManager instanceValue;

	private GooglePlayManager()
	{
	}

	public static GooglePlayManager instance
	{
		get
		{
			if (instanceValue == null)
			{
				instanceValue = new GooglePlayManager();
			}
			return instanceValue;
		}
	}

	/// <summary>The connected player: always null here.</summary>
	public GooglePlayerTemplate player
	{
		get { return null; }
	}
}
