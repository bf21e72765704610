// Plain stand-in for Stan's Assets Android Native's GooglePlayConnectionResult (global namespace): the result of a connect() call, as a Google Play services connection result code (0 is success).
public class GooglePlayConnectionResult
{
	public GooglePlayConnectionResult(int code)
	{
		this.code = code;
	}

	public int code { get; private set; }
}
