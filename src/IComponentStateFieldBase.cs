using System;

namespace RalveZa
{
	/**
	 * <summary>Interface for State field attributes which are so related to something that they know how to 
	 * serialize and deserialize their own data.</summary>
	 */
	public interface IComponentStateFieldBase
	{
		/** <summary>Returns the string of this field.</summary> */
		string GetFieldString();
		/** <summary>Returns the type of the field, for casting.</summary> */
		Type GetDataType();
		/** <summary>Returns a Component which contains this serialized information.</summary> */	
		ComponentState SerializeSelf(System.Object value, string componentIdentifier);
	}
}
