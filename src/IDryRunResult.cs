/// <summary>
/// Has the same members as IBuyingResult but is a separate type, so the two are not
/// interchangeable.
/// </summary>
public interface IDryRunResult
{
    bool IsSuccessful { get; }

    string FailureReason { get; }

    object AdditionalInfo { get; }
}
