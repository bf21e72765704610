// Replacement for StrangeIoC's injection attributes: [Inject], [Inject(name)] and [PostConstruct], in the global namespace as the game uses them.
using System;

/// <summary>
/// Marks a property to be set by the injector: by its type, or by its type and a name (an enum value or a string).
/// </summary>
[AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
public class InjectAttribute : Attribute
{
	public InjectAttribute()
	{
	}

	public InjectAttribute(object name)
	{
		this.name = name;
	}

	public object name { get; set; }
}

/// <summary>
/// Marks a method the injector calls once all [Inject] properties of the object are set.
/// </summary>
[AttributeUsage(AttributeTargets.Method, AllowMultiple = false, Inherited = true)]
public class PostConstructAttribute : Attribute
{
	public PostConstructAttribute()
	{
	}
}
