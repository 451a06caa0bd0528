/*
 * A serializer that is given the target Type explicitly on both Serialize and Deserialize.
 */
using System;

public interface IExplicitTypeSerializer
{
    object Serialize(object value, object context, Type type);

    object Deserialize(object value, object context, Type type);
}
