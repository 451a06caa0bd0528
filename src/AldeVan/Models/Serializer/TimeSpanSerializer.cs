/*
 * Stores a TimeSpan as its tick count in 100-nanosecond units and rebuilds it from that long. For
 * example, one second round-trips as 10000000.
 */
using System;

namespace AldeVan.Models.Serializer {
    /// <summary>
    /// IImplicitTypeSerializerを継承したクラスTimeSpanSerializerを作成します。 
    /// </summary>
    public class TimeSpanSerializer : IImplicitTypeSerializer {
        
        public static readonly TimeSpanSerializer Default = new TimeSpanSerializer();

        public object Serialize(object value, object context) {
            // 引数 valueを TimeSpanにキャストします。
            TimeSpan timespan = (TimeSpan)value;
            return timespan.Ticks;
        }

        /// <summary>
        /// The value must be a boxed long; an int from a parser would not unbox here.
        /// </summary>
        public object Deserialize(object value, object context) {
            // 引数 valueを Longでキャストして 100ナノ秒単位の間隔の値を返します。
            return new TimeSpan((long)value);
        }
    }
}
