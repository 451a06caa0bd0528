/*
 * Reward that adds one card of the given id to the current card inventory. It serializes to
 * {"card_id": id}, and the dynamic serializer adds the class name.
 */
using System.Collections.Generic;

public class RewardCard : RewardBase {

    public string CardId { get; private set; }

    public CardType CardType {
        // Resolved through the current game model on each access rather than stored.
        get { return GameModel.Current.cardTypeContainer.Get(this.CardId); }
    }

    public RewardCard(string cardId) {
        this.CardId = cardId;
    }

    public RewardCard(IDictionary<string, object> source) : this(source, null) { }

    public RewardCard(IDictionary<string, object> source, object context) {
        // The context is ignored; this two-argument form is the one the dynamic serializer calls.
        this.CardId = source.GetString("card_id");
    }

    public override object Serialize(object context) {
        return new Dictionary<string, object> {
            { "card_id", this.CardId }
        };
    }

    public override string ToString() {
        return string.Format("Card ({0})", this.CardId);
    }

    protected override void OnApply() {
        GameModel.Current.CardInventory.Add(new CardModel(this.CardType, 1));
    }
}
