/*
 * Passes floats through on save. On load it accepts a double or a float and returns a float.
 */
using System;

namespace AldeVan.Models.Serializer {
    /// <summary>
    /// IImplicitTypeSerializerを継承したクラスSingleSerializerを作成します。
    /// </summary>
    public class SingleSerializer : IImplicitTypeSerializer {

        public static readonly SingleSerializer Default = new SingleSerializer();

        public object Serialize(object value, object context) {
            return value;
        }

        public object Deserialize(object value, object context) {
            Type type = value.GetType();
            if(type == typeof(double)) {
                // A double read back from text is narrowed to the nearest float, so digits beyond
                // float precision are dropped.
                return (float)(double)value;
            }
            return (float)value;
        }
    }
}
