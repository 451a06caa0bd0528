/*
 * Wraps an action that can either run for real or run as a dry run in a delegate taking the
 * dry-run flag. DryRunResult builds the success or failure values it returns, each with an
 * optional reason and extra data.
 */
using System;

public static class DryRunnable
{
	public static IDryRunnable Create (Func<bool, IDryRunResult> run)
	{
		return new AnonymousDryRunnable (run);
	}
	
	/// <summary>
	/// Passes true, so the delegate is expected to check feasibility without applying any effects.
	/// </summary>
	public static IDryRunResult DryRun (this IDryRunnable dryRunnable)
	{
		return dryRunnable.Run (true);
	}
	
	private class AnonymousDryRunnable : IDryRunnable
	{
		private Func<bool, IDryRunResult> run;
		
		public AnonymousDryRunnable (Func<bool, IDryRunResult> run)
		{
			if (run == null) {
				throw new ArgumentNullException ("run");
			}
			this.run = run;
		}
		
		/// <summary>
		/// Called on this class directly, omitting dryRun gives a real run.
		/// </summary>
		public IDryRunResult Run (bool dryRun = false)
		{
			return run (dryRun);
		}
	}
}

public static class DryRunResult
{
	public static IDryRunResult Success ()
	{
		return new AnonymousDryRunResult (true, null, null);
	}
	
	public static IDryRunResult Success (object additionalInfo)
	{
		return new AnonymousDryRunResult (true, null, additionalInfo);
	}
	
	/// <summary>
	/// A failure without a reason leaves FailureReason null, just as a success does, so only
	/// IsSuccessful tells the two apart.
	/// </summary>
	public static IDryRunResult Failure ()
	{
		return new AnonymousDryRunResult (false, null, null);
	}
	
	public static IDryRunResult Failure (string reason)
	{
		return new AnonymousDryRunResult (false, reason, null);
	}
	
	public static IDryRunResult Failure (string reason, object additionalInfo)
	{
		return new AnonymousDryRunResult (false, reason, additionalInfo);
	}
	
	private class AnonymousDryRunResult : IDryRunResult
	{
		
		public AnonymousDryRunResult (bool isSuccessful, string failureReason, object additionalInfo)
		{
			IsSuccessful = isSuccessful;
			FailureReason = failureReason;
			AdditionalInfo = additionalInfo;
		}
		
		public bool IsSuccessful { get; private set; }
		
		public string FailureReason { get; private set; }
		
		public object AdditionalInfo { get; private set; }
		
	}
}
