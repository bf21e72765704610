namespace RalveZa
{
	/// <summary>
	/// Button layout of a native popup: OK only, or OK and Cancel.
	/// </summary>
	public enum BraretroAuthErrorType
	{
		OK,
		OK_CANCEL
	}
}
