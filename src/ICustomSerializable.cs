/// <summary>
/// Serialize turns the object into another object, given a context.
/// </summary>
public interface ICustomSerializable
{
    object Serialize(object context);
}
