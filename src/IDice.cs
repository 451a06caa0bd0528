/// <summary>
/// Roll produces a T from an MTRandom that the caller supplies.
/// </summary>
public interface IDice<T>
{
    T Roll(MTRandom random);
}
