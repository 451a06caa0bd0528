/// <summary>
/// Run returns an IDryRunResult, and dryRun defaults to false.
/// </summary>
public interface IDryRunnable
{
    IDryRunResult Run(bool dryRun = false);
}
