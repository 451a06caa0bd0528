/*
 * Fills a card detail dialog from one CardModel. Init loads the gacha screen sprite set through
 * the base class, then Refresh writes the icon, name, two ability lines, level and ability labels.
 */
using UnityEngine;
using UnityEngine.UI;

public class CardModelDialogBox : DialogBox {
    CardModel cardModel;

    public void Init(CardModel cardModel)
    {
        this.cardModel = cardModel;
        LoadSprite("gachaScreen");
        Refresh();
    }

    private void Refresh()
    {
    	iCon.sprite = IconSprite[cardModel.CardType.Icon];
    	textBox[0].title.text = ButtonContainerLocalization.GetName (cardModel.CardType);

    	// The card type needs at least two ability types: the first formats AllDamageRatio and the
    	// second formats Ratio, one per line.
    	textBox[0].description.text = 
    		string.Format(cardModel.CardType.AbilityTypes[0].GetLocalization(),cardModel.AllDamageRatio);
    	textBox[0].description.text += 
    		"\n"+string.Format(cardModel.CardType.AbilityTypes[1].GetLocalization(),cardModel.Ratio);

    	//	レベル
    	textBox[1].title.text = cardModel.Level.Value.ToString();

    	//	このレベルで習得した能力効果
    	textBox[2].title.text = Localization.Current.Get("card.common.dialog.next.level.effect");

    	textBox[2].description.text = cardModel.CardType.AbilityTypes[0].ToString();
    	textBox[2].description.text += "\n"+cardModel.CardType.AbilityTypes[1].ToString();
    }
}
