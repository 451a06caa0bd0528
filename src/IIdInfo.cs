/// <summary>
/// Anything that is identified by a string Id.
/// </summary>
public interface IIdInfo
{
    string Id { get; }
}
