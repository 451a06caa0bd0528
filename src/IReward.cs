/// <summary>
/// A reward does its work through a single Apply call.
/// </summary>
public interface IReward
{
    void Apply();
}
