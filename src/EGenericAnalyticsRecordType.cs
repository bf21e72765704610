/*
 * Generic analytics record kinds: session, completed tutorial and Facebook login.
 */
namespace RalveZa
{
	public enum EGenericAnalyticsRecordType
	{
		session,
		tutorial_completed,
		facebook_login
	}
}
