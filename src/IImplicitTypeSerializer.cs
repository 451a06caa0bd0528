/// <summary>
/// A serializer that works without a Type argument, unlike IExplicitTypeSerializer.
/// </summary>
public interface IImplicitTypeSerializer
{
    object Serialize(object value, object context);

    object Deserialize(object value, object context);
}
