/*
 * Shows a level-up cost and enables the button only while the player's gold covers that cost. The
 * check runs again whenever the cost or the gold wallet changes. ShowCost sets up this binding and
 * must run before OnPointerDown, which reads the Button it caches.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;
using UniRx;
using ScottGarland;

public class ButtonSecondLevelUp : MonoBehaviour, IPointerDownHandler
{
    public bool showButton = true;
    
    public Text costText;
    private Button clickButton;
    
    public UnityEvent onDown = new UnityEvent();

    public ReactiveProperty<BigInteger> BigIntCost = new ReactiveProperty<BigInteger>(0);

    private void Awake()
    {
    }
    

    public void ShowCost()
    {
        // The Button is fetched once and then reused by the subscription and by OnPointerDown.
        if (clickButton == null)
        {
            clickButton = GetComponent<Button>();
        }

        // CombineLatest fires when either value changes but passes only the cost on. AddTo(this)
        // ends the subscription when this GameObject is destroyed.
        BigIntCost.CombineLatest(GameModel.Current.MoneyInventory.GoldWallet, (cost, gold) => cost).Subscribe(cost =>
        {
            costText.text = NumberDigitsController.GainShowNumbers(cost);
            
            // Affordability is rechecked when the cost or the gold changes.
            var goldValue = GameModel.Current.MoneyInventory.GoldWallet.Value;

            if (cost > goldValue)
            {
                if (clickButton.interactable != false)
                {
                    clickButton.interactable = false;
                }
            }
            else
            {
                if (clickButton.interactable != true)
                {
                    clickButton.interactable = true;
                }
            }
        }).AddTo(this);
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        // The purchase sound plays only when the button is affordable, but onDown is raised either
        // way, so its listeners must check affordability themselves.
        if (clickButton.interactable)
        {
            SoundContainer.Instance.GetEventEffect("button_purchase");
        }
        onDown.Invoke();
    }
}
