/// <summary>
/// Purchase outcome: a success flag, a failure reason as text and extra untyped info.
/// </summary>
public interface IBuyingResult
{
    bool IsSuccessful { get; }
    string FailureReason { get; }
    object AdditionalInfo { get; }
}
