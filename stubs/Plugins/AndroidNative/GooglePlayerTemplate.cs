// Plain stand-in for Stan's Assets Android Native's GooglePlayerTemplate (global namespace): a Google Play player; the stand-in never has one, it is the type of GooglePlayManager.player.
public class GooglePlayerTemplate
{
	public string playerId;
}
