/*
 * Base model whose subclasses report a change by bundling property, old value, new value and
 * source, all defaulting to null, into one signal dispatch.
 */
namespace RalveZa {

public class AbstractModel : IModel {

    /// <summary>
    /// Injected.
    /// </summary>
    [Inject]
    public PropertyChangeSignal propertyChangeSignal { get; set; }


	protected void DispatchChange(string property = null, object oldValue = null, object newValue = null, object source = null) {
        PropertyChangeSignalData data = new PropertyChangeSignalData(property, oldValue, newValue, source);
        propertyChangeSignal.Dispatch(data);
    }

} // eof AbstractModel class

}
