using strange.extensions.signal.impl;

namespace RalveZa
{
	public class HideChatWindowSignal : Signal
	{
	}
	/// <summary>
	/// Named without the Signal suffix; bind it by this exact name.
	/// </summary>
	public class SetChatButtonState : Signal<bool>
	{
	}
	public class ShowOpponentChatSignal : Signal<string, string> // Text to show, Sender user ID
	{
	}
}
