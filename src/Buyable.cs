/*
 * Wraps purchase logic in delegates. Buyable.Create pairs a cost with a buy function that takes a
 * wallet and a dry-run flag, and BuyingResult builds the success or failure values such a function
 * returns. DryRun calls the same function with the flag set to true, so the function itself must
 * check the flag to avoid spending.
 */
using System;
using UniRx;

public static class Buyable
{

	public static IBuyingResult DryRun<TM> (this IBuyable<TM> buyable, Wallet<TM> wallet) where TM : Money
	{
		return buyable.Buy (wallet, true);
	}
	
	public static IBuyable<TM> Create<TM> (TM cost, Func<Wallet<TM>, bool, IBuyingResult> buy) where TM : Money
	{
		return new AnonymousBuyable<TM> (cost, buy);
	}
	
	private class AnonymousBuyable<TM> : IBuyable<TM> where TM : Money
	{
		
		private TM cost;
		private Func<Wallet<TM>, bool, IBuyingResult> buy;
		
		/// <summary>
		/// Neither argument is null-checked, so a null buy delegate fails only when Buy is called.
		/// </summary>
		public AnonymousBuyable (TM cost, Func<Wallet<TM>, bool, IBuyingResult> buy)
		{
			this.cost = cost;
			this.buy = buy;
		}
		
		public TM Cost {
			get {
				return cost;
			}
		}
		
		public IBuyingResult Buy (Wallet<TM> wallet, bool dryRun)
		{
			return buy (wallet, dryRun);
		}
		
	}

}

public static class BuyingResult
{

	/// <summary>
	/// A successful result always has a null FailureReason. The overload below adds extra data for
	/// the caller.
	/// </summary>
	public static IBuyingResult Success ()
	{
		return new AnonymousBuyingResult (true, null, null);
	}
	
	public static IBuyingResult Success (object additionalInfo)
	{
		return new AnonymousBuyingResult (true, null, additionalInfo);
	}
	
	public static IBuyingResult Failure (string reason)
	{
		return new AnonymousBuyingResult (false, reason, null);
	}
	
	/// <summary>
	/// Failures carry a reason string, and optionally extra data as well.
	/// </summary>
	public static IBuyingResult Failure (string reason, object additionalInfo)
	{
		return new AnonymousBuyingResult (false, reason, additionalInfo);
	}
	
	private class AnonymousBuyingResult : IBuyingResult
	{

		public AnonymousBuyingResult (bool isSuccessful, string failureReason, object additionalInfo)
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
