/*
 * Converts between a ScottGarland BigInteger and its string form, so large numbers can be stored
 * as plain strings and read back. Default is a shared stateless instance.
 */
using ScottGarland; // BigInteger

namespace AldeVan.Models.Serializer {
    /// <summary>
    /// IImplicitTypeSerializerを継承したクラスBigIntegerSerializerを作成します。
    /// </summary>
    public class BigIntegerSerializer : IImplicitTypeSerializer {

        public static readonly BigIntegerSerializer Default = new BigIntegerSerializer();

        public object Serialize(object value, object context) {
            // 引数 valueを BigInteger型にキャストして Stringの値として返します。
            return ((BigInteger)value).ToString();
        }

        /// <summary>
        /// Expects a string such as the one Serialize returns; any other value type fails the cast.
        /// </summary>
        public object Deserialize(object value, object context) {
            // 引数 valueを String型にキャストし、BigIntegerを作成して返します。
            return new BigInteger((string)value);
        }
    }
}
