/*
 * Shows two extra level-up buttons next to a main button, either after the pointer hovers on it
 * for two seconds or after it is entered five times in quick succession. The extra buttons hide
 * again five seconds after they open. Pointer events only set flags and counters, and Update reads
 * them each frame to run the timers, so all showing and hiding happens there. onEnter and onExit
 * are raised on every enter and exit, whatever state the extra buttons are in.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class ButtonFirestLevelUp : MonoBehaviour,IPointerEnterHandler,IPointerExitHandler
{
    private bool isPointerHover;
    /// <summary>
    /// When false, Update returns at once, which freezes every timer and leaves the extra buttons
    /// as they are.
    /// </summary>
    public bool ButtonAction = true;
    private float totalTimerCount;
    /// <summary>
    /// Seconds of continuous hover needed before the extra buttons open.
    /// </summary>
    private float totalExitTimer = 2.0f;
    public UnityEvent onEnter = new UnityEvent();
    public UnityEvent onExit = new UnityEvent();

    private bool secondButton;
    /// <summary>
    /// Set from outside to open the extra buttons without hovering; it is cleared when they close.
    /// </summary>
    public bool forcingShowSecondButton;
    /// <summary>
    /// Seconds the extra buttons stay open, counted in closeSecondCountTimer.
    /// </summary>
    private float closeTimer = 5f;
    public float closeSecondCountTimer;
    
    public ButtonSecondLevelUp levelToTen;
    public ButtonSecondLevelUp levelToHundred;
    
    private float consecutiveCountTime;
    /// <summary>
    /// The longest gap in seconds between two enters that still counts toward the tap streak.
    /// </summary>
    private float consecutiveCountCloseTime = 1f;
    private int consecutiveTapCount;
    
    /// <summary>
    /// Starts each extra button's cost display, so its label and interactable state follow gold
    /// from the first frame.
    /// </summary>
    void Start()
    {
        if (levelToTen != null)
            levelToTen.ShowCost();
        
        if (levelToHundred != null)
            levelToHundred.ShowCost();
    }
    
    void Update()
    {
        if (!ButtonAction)
        {
            return;
        }

        // While the buttons are open, only the close countdown runs; hover and tap counting pause
        // until they close.
        if (secondButton)
        {
            if (closeSecondCountTimer >= closeTimer)
            {
                closeSecondCountTimer = 0f;
                levelToTen.gameObject.SetActive(false);
                levelToHundred.gameObject.SetActive(false);
                secondButton = false;
                forcingShowSecondButton = false;
            }
            
            else
            {
                closeSecondCountTimer += Time.deltaTime;
            }
        }

        else
        {
            if (isPointerHover)
            {
                if (totalTimerCount >= totalExitTimer)
                {
                    // Each extra button opens on this path only if its showButton flag allows it.
                    if (levelToTen.showButton)
                        levelToTen.gameObject.SetActive(true);
                    
                    if(levelToHundred.showButton)
                        levelToHundred.gameObject.SetActive(true);
                    
                    secondButton = true;
                    // Clearing hover stops the timer, but totalTimerCount keeps its value until a
                    // later frame with no hover resets it.
                    isPointerHover = false;
                }
                else
                {
                    totalTimerCount += Time.deltaTime;
                }
            }
            else
            {
                totalTimerCount = 0f;
                
                // This only sets the flag, which starts the five-second close countdown; the
                // buttons' active state is not changed here.
                if (forcingShowSecondButton)
                {
                    secondButton = true;
                }
            }

            
            if (consecutiveTapCount > 0)
            {
                // A gap of one second or more with no new enter drops the streak. For example,
                // enters at 0.0, 0.4, 0.8, 1.2 and 1.6 seconds reach five and open the buttons.
                if (consecutiveCountTime >= consecutiveCountCloseTime)
                    consecutiveTapCount = 0;
                
                else
                    consecutiveCountTime += Time.deltaTime;

                if (consecutiveTapCount >= 5)
                {
                    consecutiveTapCount = 0;
                    // Unlike the hover path, the tap path opens both buttons without checking
                    // showButton.
                    levelToTen.gameObject.SetActive(true);
                    levelToHundred.gameObject.SetActive(true);
                    secondButton = true;
                }
            }
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        // Enters while the buttons are open do not count toward the streak; each counted enter
        // restarts the gap timer.
        if(!secondButton)
        {
            consecutiveTapCount++;
            consecutiveCountTime = 0f;
        }

        isPointerHover = true;
        onEnter.Invoke();      
    }
    
    public void OnPointerExit(PointerEventData eventData)
    {
        isPointerHover = false;
        onExit.Invoke();
    }
}
