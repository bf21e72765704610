// Plain stand-in for the Facebook SDK's FBResult (global namespace): the answer handed to a login callback; here it only ever carries an error.
public class FBResult
{
	public FBResult(string text, string error)
	{
		Text = text;
		Error = error;
	}

	/// <summary>The raw answer text; empty here.</summary>
	public string Text { get; private set; }

	/// <summary>Why the call failed; null when it did not.</summary>
	public string Error { get; private set; }
}
