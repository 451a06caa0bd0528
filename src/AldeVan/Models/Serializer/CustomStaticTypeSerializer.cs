/*
 * Serializes ICustomSerializable values without recording their type, and deserializes by
 * constructing the type fixed at construction time with (value, context). Because no type name is
 * stored, the constructor's type must be the concrete type to rebuild. CustomTypeSerializer
 * creates one of these per call for types marked StaticCustomSerializable.
 */
using System;

namespace AldeVan.Models.Serializer {

    /// <summary>
    /// CustomDynamicTypeSerializerと同じように Serializeと Deserialize
    /// で利用しますが、こちらはコンストラクタで渡された型を利用します。
    /// IImplicitTypeSerializerを継承しSerializeメソッドに値と Contextを引数にとり、
    /// Deserializeメソッドに値と Contextを引数にとるCustomStaticTypeSerializerクラスを作成します。
    /// </summary>
    public class CustomStaticTypeSerializer : IImplicitTypeSerializer {
        /// <summary>
        /// Type instantiated by Deserialize. It needs a public constructor that accepts the
        /// serialized value and the context.
        /// </summary>
        private Type type;

        public CustomStaticTypeSerializer(Type type) {
            this.type = type;
        }
        /// <summary>
        /// SerializeメソッドはCustomDynamicTypeSerializerと同じように
        /// Serializeメソッドを利用して、Contextを渡してシリアライズした
        /// 値を返します。
        /// </summary>
        public object Serialize(object value, object context) {
            if(value != null) {
                ICustomSerializable customSerializableValue = value as ICustomSerializable;
                if(customSerializableValue != null) {
                    return customSerializableValue.Serialize(context);
                }
                // A non-null value that does not implement ICustomSerializable is rejected with an
                // exception rather than passed through.
                throw new InvalidOperationException(string.Format("{0} does not implement ICustomSerializable.", value.GetType()));
            }
            return null;
        }
        /// <summary>
        /// Deserializeメソッドは Activator.CreateInstanceで指定クラスを
        /// valueと contextを引数に渡して作成し、返します。
        /// valueが Nullの場合は Nullを返します。
        /// </summary>
        public object Deserialize(object value, object context) {
            if(value != null) {
                // The serialized value goes to the constructor unchanged, with no type tag read or
                // removed.
                return Activator.CreateInstance(type, new object[2] { value, context });
            }
            return null;
        }
    }
}
