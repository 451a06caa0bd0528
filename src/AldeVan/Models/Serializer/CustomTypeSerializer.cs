/*
 * Chooses a custom serializer per call from attributes on the requested type and forwards the
 * value and context to it. A new IImplicitTypeSerializer is created on every Serialize and
 * Deserialize, so no state is kept between calls.
 */
using System;
using System.Linq;

namespace AldeVan.Models.Serializer {

    public class CustomTypeSerializer : IExplicitTypeSerializer {

        public static readonly CustomTypeSerializer Default = new CustomTypeSerializer();

        public object Serialize(object value, object context, Type type) {
            IImplicitTypeSerializer serializer = this.GetSerializer(type);
            return serializer.Serialize(value, context);
        }

        public object Deserialize(object value, object context, Type type) {
            IImplicitTypeSerializer serializer = this.GetSerializer(type);
            return serializer.Deserialize(value, context);
        }

        private IImplicitTypeSerializer GetSerializer(Type type) {
            // StaticCustomSerializable is checked first, so a type carrying both attributes takes
            // the fixed-type path. Inherit is false, so only attributes declared directly on the
            // type count.
            if(type.GetCustomAttributes(typeof(StaticCustomSerializableAttribute), false).Any<object>()) {
                return new CustomStaticTypeSerializer(type);
            }
            if(type.GetCustomAttributes(typeof(DynamicCustomSerializableAttribute), false).Any<object>()) {
                return new CustomDynamicTypeSerializer();
            }
            throw new InvalidOperationException(string.Format("{0} is not serializable type.", type));
        }
    }
}
