/*
 * Stores a nullable DateTime as the long from DateTime.ToBinary and restores it with FromBinary,
 * mapping null to null in both directions.
 */
using System;

namespace AldeVan.Models.Serializer {
    /// <summary>
    /// IImplicitTypeSerializerを継承したクラスNullableDateTimeSerializerを作成します。
    /// </summary>
    public class NullableDateTimeSerializer : IImplicitTypeSerializer {

        public static readonly NullableDateTimeSerializer Default = new NullableDateTimeSerializer();


        public object Serialize(object value, object context) {
            // 引数 valueを Null許容型の DateTimeとして受け取り、値があれば 64ビットのバイナリ値に変換して返します。
            DateTime? dateTime = (DateTime?)value;
            if(dateTime.HasValue) {
                // ToBinary keeps the DateTimeKind together with the ticks, so FromBinary restores
                // a local, UTC or unspecified kind.
                return dateTime.Value.ToBinary();
            }
            return null;
        }


        public object Deserialize(object value, object context) {
            if(value != null) {
                // The stored value must already be a boxed long; any other numeric type fails the
                // unboxing cast.
                return new DateTime?(DateTime.FromBinary((long)value));
            }
            return null;
        }
    }
}
