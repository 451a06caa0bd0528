global using AldeVan.Models; // so that Constants resolves unqualified everywhere, as the game's files use it
using System;
using System.Collections.Generic;
using System.Linq;
using AldeVan.Models.Serializer;
using ScottGarland; // BigInteger

namespace AldeVan.Models {
    /// <summary>
    /// What the whole game shares: the serializer of saved and master data, and the game's fixed
    /// base abilities.
    /// </summary>
    public static class Constants {
        static readonly Dictionary<Type, IImplicitTypeSerializer> serializers = new Dictionary<Type, IImplicitTypeSerializer> {
            { typeof(int), Int32Serializer.Default },
            { typeof(float), SingleSerializer.Default },
            { typeof(BigInteger), BigIntegerSerializer.Default },
            { typeof(DateTime?), NullableDateTimeSerializer.Default },
            { typeof(TimeSpan), TimeSpanSerializer.Default },
        };

        /// <summary>
        /// Picks the serializer by the type asked for: the number, date and time types above, a type
        /// marked [StaticCustomSerializable] or [DynamicCustomSerializable] itself goes to
        /// CustomTypeSerializer, and anything else (bool, string, plain JSON values) passes unchanged.
        /// </summary>
        public static readonly IExplicitTypeSerializer Serializer = ExplicitTypeSerializer.Create(
            (value, context, type) => IsCustom(type) ? CustomTypeSerializer.Default.Serialize(value, context, type) : Get(type).Serialize(value, context),
            (value, context, type) => IsCustom(type) ? CustomTypeSerializer.Default.Deserialize(value, context, type) : Get(type).Deserialize(value, context));

        /// <summary>
        /// The abilities every game has before anything is owned: none.
        /// </summary>
        public static readonly IAbilityOwner AbilityOwner = global::AbilityOwner.Create(() => Enumerable.Empty<IAbility>());

        static bool IsCustom(Type type) {
            return type.IsDefined(typeof(StaticCustomSerializableAttribute), false) || type.IsDefined(typeof(DynamicCustomSerializableAttribute), false);
        }

        static IImplicitTypeSerializer Get(Type type) {
            IImplicitTypeSerializer serializer;
            return serializers.TryGetValue(type, out serializer) ? serializer : NopSerializer.Default;
        }
    }
}
