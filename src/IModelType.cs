/// <summary>
/// Model types identified by a string Id, in the same way as IIdInfo.
/// </summary>
public interface IModelType
{
    string Id { get; }
}
