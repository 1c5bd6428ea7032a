/*
 * Lets the player pay coins to skip the current level, then hides itself until its object is
 * enabled again.
 */
using CoinRush.Components;
using CoinRush.Components.GameComponents;
using CoinRush.Logging;
using UnityEngine;

public class SkipButton : MonoBehaviour
{
    public GameObject skipButton;

    private void OnEnable()
    {
        skipButton.SetActive(true);
    }

    private void OnDisable()
    {
    }
    
    public void SkipButtonClicked()
    {
        // A failed purchase does nothing, so the button stays shown.
        if (GameCurrencyManager.Instance.AttemptPurchase(Constants.SKIP_COST))
        {
            // A successful purchase is logged before the run skips the level.
            SendDeltaEvent.LogGameTransaction("coin", Constants.SKIP_COST, "skip", 1, 0,"skip");

            RunManager.Instance.SkipLevel();  
            
            skipButton.SetActive(false);
        }
    }
}
