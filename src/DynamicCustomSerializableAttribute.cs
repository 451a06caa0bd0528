/*
 * Marker attribute: CustomTypeSerializer serializes a type carrying it with the runtime type name
 * stored, so subclasses can be rebuilt by name.
 */
using System;

public class DynamicCustomSerializableAttribute : Attribute {
}
