/// <summary>
/// Contract for views that respond to a back-button signal through one dispatch method.
/// </summary>
public interface IBackButtonEnabledView
{
	void DispatchBackButtonSignal();
}
