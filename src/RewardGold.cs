/*
 * Reward that adds a gold amount to the current gold wallet. The amount is saved as a string under
 * "gold" and read back as a BigInteger.
 */
using System.Collections.Generic;

public class RewardGold : RewardBase {

    public Gold Gold { get; private set; }

    public RewardGold(Gold gold) {
        this.Gold = gold;
    }

    public RewardGold(IDictionary<string, object> source) : this(source, null) { }

    public RewardGold(IDictionary<string, object> source, object context) {
        // The parsed value is wrapped in Gold, whose base constructor rejects null, and the
        // context is ignored.
        this.Gold = new Gold(source.GetBigInteger("gold"));
    }

    public override object Serialize(object context) {
        return new Dictionary<string, object> {
            { "gold", this.Gold.Value.ToString() }
        };
    }

    public override string ToString() {
        return string.Format("{0} Gold", this.Gold.Value);
    }

    protected override void OnApply() {
        GameModel.Current.MoneyInventory.GoldWallet.Add(this.Gold);
    }
}
