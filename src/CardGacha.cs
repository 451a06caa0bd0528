using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Draws, for Kakera, one card of the pool that the player does not own yet. The gacha is over
/// once every card of the pool is owned.
/// </summary>
public class CardGacha : DisposableBase
{
    private readonly CardTypeContainer cardTypeContainer;
    private readonly string[] cards;
    private readonly CardInventory cardInventory;

    public CardGacha(CardTypeContainer cardTypeContainer, string[] cards, CardInventory cardInventory)
    {
        this.cardTypeContainer = cardTypeContainer;
        this.cards = cards;
        this.cardInventory = cardInventory;
    }

    public bool GachaOver
    {
        get { return !RemainingCards().Any(); }
    }

    /// <summary>
    /// Fails with "GACHA_OVER" when nothing is left to draw, or "NOT_ENOUGH_KAKERA". A dry run
    /// draws nothing.
    /// </summary>
    public IBuyable<Kakera> DrawCardAsBuyable(int cost)
    {
        var price = new Kakera(cost);
        return Buyable.Create<Kakera>(price, (wallet, dryRun) =>
        {
            var remaining = RemainingCards().ToArray();
            if (remaining.Length == 0)
            {
                return BuyingResult.Failure("GACHA_OVER");
            }
            if (!wallet.Spend(price, dryRun))
            {
                return BuyingResult.Failure("NOT_ENOUGH_KAKERA");
            }
            if (!dryRun)
            {
                var cardType = cardTypeContainer.Get(remaining[UnityEngine.Random.Range(0, remaining.Length)]);
                cardInventory.Add(new CardModel(cardType, 1));
                GameModel.Current.Statistics.CardCount.Value++;
            }
            return BuyingResult.Success();
        });
    }

    /// <summary>
    /// Pool ids with a card type that no owned card has.
    /// </summary>
    private IEnumerable<string> RemainingCards()
    {
        return cards.Where(id => cardTypeContainer.Get(id) != null && cardInventory.Items.All(x => x.CardType.Id != id));
    }
}
