/*
 * Reward that adds a diamond amount to the current diamond wallet. The amount is saved as a string
 * under "diamonds", so a BigInteger of any size survives, and it is read back with GetBigInteger.
 */
using System.Collections.Generic;

public class RewardDiamonds : RewardBase {

    public Diamond Diamonds { get; private set; }

    public RewardDiamonds(Diamond diamonds) {
        this.Diamonds = diamonds;
    }

    public RewardDiamonds(IDictionary<string, object> source) : this(source, null) { }

    public RewardDiamonds(IDictionary<string, object> source, object context) {
        // The context is ignored, and the parsed amount is wrapped in Diamond before being stored.
        this.Diamonds = new Diamond(source.GetBigInteger("diamonds"));
    }

    public override object Serialize(object context) {
        return new Dictionary<string, object> {
            { "diamonds", this.Diamonds.Value.ToString() }
        };
    }

    public override string ToString() {
        return string.Format("{0} Diamonds", this.Diamonds.Value);
    }

    protected override void OnApply() {
        GameModel.Current.MoneyInventory.DiamondWallet.Add(this.Diamonds);
    }
}
