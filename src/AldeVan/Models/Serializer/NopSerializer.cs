/*
 * Identity serializer: both directions return the value unchanged, for types the storage format
 * already holds directly. Default is a shared instance.
 */
namespace AldeVan.Models.Serializer {
    public class NopSerializer : IImplicitTypeSerializer {

        public static readonly NopSerializer Default = new NopSerializer();

        public object Serialize(object value, object context) {
            return value;
        }

        public object Deserialize(object value, object context) {
            return value;
        }

    }
}
