/*
 * Serializes ICustomSerializable objects to dictionaries tagged with their runtime type name under
 * "class". It rebuilds them by looking that name up in the executing assembly and calling a
 * (dictionary, context) constructor. Because Type.Name is the simple name and Assembly.GetType
 * matches full names, the round trip works only for types declared without a namespace, such as
 * the reward classes.
 */
using System;
using System.Collections.Generic; // IDictionary

namespace AldeVan.Models.Serializer {
    /// <summary>
    /// IImplicitTypeSerializerを継承するクラスCustomDynamicTypeSerializerを作成します。
    /// シリアライズに使うメソッドをまとめた型の定義です。
    /// </summary>
    public class CustomDynamicTypeSerializer : IImplicitTypeSerializer {
        /// <summary>
        /// Serializeメソッドは valueを ICustomSerializableとしてシリアライズし、
        /// 結果の Dictionaryに valueの型名を "class"として追加して返します。
        /// </summary>
        public object Serialize(object value, object context) {
            if(value != null) {
                IDictionary<string, object> arrayValue = (IDictionary<string, Object>)((ICustomSerializable)value).Serialize(context);
                // Overwrites any "class" key the object itself wrote. For example, a RewardGold
                // yields {"gold": "...", "class": "RewardGold"}.
                arrayValue["class"] = value.GetType().Name;
                return arrayValue;
            }
            return null;
        }

        /// <summary>
        /// Deserializeメソッドはシリアライズによって作った Dictionaryの値についている型名を取得し、
        /// Assembly.GetExecutingAssemblyからその型を取得します。
        /// その型のインスタンスを valueと contextを引数に渡して作成し、返します。
        /// </summary>
        public object Deserialize(object value, object context) {
            if(value != null) {
                IDictionary<string, object> arrayValue = (IDictionary<string, object>)value;
                Type type = System.Reflection.Assembly.GetExecutingAssembly().GetType(arrayValue.GetString("class"));
                // The resolved type needs a public constructor taking (IDictionary<string,
                // object>, object). The whole dictionary, "class" key included, is passed to it.
                return Activator.CreateInstance(type, new object[2] { arrayValue, context });
            }
            return null;
        }
    }
}
