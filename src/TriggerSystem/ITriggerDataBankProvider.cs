/*
 * Store of named values, each flagged persistent or not, offering typed reads and a clear that
 * takes that flag as an argument.
 */
namespace RalveZa.TriggerSystem
{
	public interface ITriggerDataBankProvider
	{
		void	AddValue(string name, object value, bool isPersistent);
		void	SetValue(string name, object value, bool isPersistent = true);
		T		GetValue<T>(string name);

		void	CleanData(bool includingPersistent);
	}
}
