/*
 * Marker attribute: CustomTypeSerializer serializes a type carrying it without a type name and
 * rebuilds exactly that type.
 */
using System;

public class StaticCustomSerializableAttribute : Attribute {
}
