/*
 * Passes ints through unchanged on save. On load it accepts either an int or a long, as a JSON
 * parser may return.
 */
using System;

namespace AldeVan.Models.Serializer {
    /// <summary>
    /// IImplicitTypeSerializerを継承したクラスInt32Serializerを作成します。
    /// </summary>
    public class Int32Serializer : IImplicitTypeSerializer {
        public static readonly Int32Serializer Default = new Int32Serializer();

        public object Serialize(object value, object context) {
            return value;
        }

        public object Deserialize(object value, object context) {
            Type type = value.GetType();
            if(type == typeof(long)) {
                // The checked context throws OverflowException for a long outside the int range,
                // such as 3000000000, instead of wrapping.
                return checked((int)(long)value);
            }
            return (int)value;
        }
    }
}
