/// <summary>
/// Priced in TM. Buy needs a Wallet of the same TM type.
/// </summary>
public interface IBuyable<TM> where TM : Money
{
    TM Cost { get; }

    IBuyingResult Buy(Wallet<TM> wallet, bool dryRun = false);
}
