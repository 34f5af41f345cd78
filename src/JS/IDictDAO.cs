using System;

/// <summary>
/// A DTO whose JSON keys name values of an enum (getDictFieldNames). After the regular members
/// are bound, JS.Serialization deserializes each such key to getDictValueType() and passes it to
/// setField; a key already bound to a regular member is left to that member.
/// </summary>
public interface IDictDAO
{
	Type getDictFieldNames();

	Type getDictValueType();

	void setField(Enum fieldName, object value);
}
