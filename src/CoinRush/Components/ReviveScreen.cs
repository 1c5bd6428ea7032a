using System;
using HyperCasual.PsdkSupport;
using UnityEngine;
using UnityEngine.UI;
using CoinRush.Currency ;
using CoinRush.Components.GameComponents;
using CoinRush.UI.Buttons;
using TMPro;

namespace CoinRush.Components
{
    /// <summary>
    /// Popup window following a level failure.
    /// </summary>
    public class ReviveScreen : MonoBehaviour
    {
        /// <summary>
        /// The counter.
        /// </summary>
        public TextMeshProUGUI counter ;
        
        /// <summary>
        /// The Revive button.
        /// </summary>
        public GameObject reviveButton ;
        
        /// <summary>
        /// The Retry button.
        /// </summary>
        public GameObject retryButton ;
        
        /// <summary>
        /// The ReviveWithCurrency button.
        /// </summary>
        public GameObject reviveWithCurrencyButton ;
        
        /// <summary>
        /// The timer fill graphic.
        /// </summary>
        public Image fill;

        /// <summary>
        /// The initial count.
        /// </summary>
        private float timeLeft = 6f;
        
        /// <summary>
        /// Returns true if a timeout to protect against AttemptConsumables calling back multiple times.
        /// </summary>
        private bool timeout;
        
        /// <summary>
        /// Is the popup active?
        /// </summary>
        public static bool IsActivePopup;
        
        /// <summary>
        /// Has the revive been clicked
        /// </summary>
        private bool reviveClicked;
        
        /// <summary>
        /// Has the retry been clicked
        /// </summary>
        private bool retryClicked;

        /// <summary>
        /// Enable the window.
        /// </summary>
        protected void OnEnable()
        {
            // Subscribed here and removed in OnDisable, so the static event reaches this screen
            // only while it is shown.
            RVConsumableButton.RVConsumableAttempted += OnRVConsumableAttempted;
            
            IsActivePopup = true;
            reviveClicked = false;
            retryClicked = false;
            CheckForReviveOption();
        }

        /// <summary>
        /// Determines whether the revive ui should be displayed.
        /// </summary>
        private void CheckForReviveOption()
        {
            IsActivePopup = true;
            reviveClicked = false;
            retryClicked = false;
            
            Debug.Log("CheckForReviveOption  1111");
            
            // Without a ready rewarded video the run fails at once, and timeLeft is set to 0 so the
            // timeLeft > 0 checks on both revive buttons refuse; timeout keeps Update and retry from
            // failing it again.
            if( PSDKWrapper.Instance.IsRVReady()  )
            {
                Debug.Log("hahahahaha  22222");
                // Start countdown
                timeLeft = 6f;
                // Cleared so that Update fails the run once when this new countdown runs out.
                timeout = false;
                counter.gameObject.SetActive(true);

                // Disable the unavailable buttons and show the available ones
                reviveButton.gameObject.SetActive ( PSDKWrapper.Instance.IsRVReady() ) ;
                retryButton.gameObject.SetActive (false);
            } 
            else
            {
                Debug.Log("hahahahaha  333333");

                timeLeft = 0f;
                Timeout();
                timeout = true;
            }
        }

        /// <summary>
        /// Disable the window.
        /// </summary>
        private void OnDisable()
        {
            RVConsumableButton.RVConsumableAttempted -= OnRVConsumableAttempted;
            IsActivePopup = false;
        }

        /// <summary>
        /// Delegate callback for when RV ads states change.
        /// </summary>
        private void OnRVConsumableAttempted()
        {
            // Each consumable attempt restarts the countdown at 6 seconds and clears both click
            // flags.
            CheckForReviveOption();
        }

        /// <summary>
        /// Update this instance.
        /// </summary>
        private void Update()
        {
            // Once either button is clicked the countdown stops, so the timer cannot fail the run
            // while a revive or retry is under way.
            if (!retryClicked && !reviveClicked)
            {
                timeLeft -= Time.deltaTime;
                
                if (timeLeft > 0)
                {
                    // The label truncates: 5.9 seconds left shows 5, and the last partial second
                    // shows 0.
                    counter.text = ((int)timeLeft).ToString();
                    // The fill runs from 1 at the start down to 0; a timeLeft of 3 gives 0.5.
                    fill.fillAmount = (timeLeft / 6f);
                    // Show retry only in the last 4 seconds
                    retryButton.SetActive(timeLeft<4);
                }
                
                else if(timeLeft < 0 && !timeout && !reviveClicked)
                {
                    Timeout();
                    // Set after Timeout so that the run is failed only once per countdown.
                    timeout = true;
                }
            }
        }

        /// <summary>
        /// Timeout.
        /// </summary>
        public void Timeout()
        {
            RunManager.Instance.SendRunFailed();
        }

        /// <summary>
        /// Revive button callback
        /// </summary>
        public void ClickedRevive()
        {
            Debug.Log("点击复活");
            
            // Accepted only while the countdown runs; reviveClicked also stops the countdown while
            // the video plays.
            if(timeLeft > 0 && !reviveClicked)
            {
                reviveClicked = true;
                
                // Show the Reward video and revive the player on success
                PSDKWrapper.Instance.ShowRV().Done((success)=>
                {
	                success = true;
	                if(success)
		                {
			                CalralorSDKManager.instance.ShowrewardVideo();
			                RevivePlayer();
                         }
                       else
                       {
		                    reviveClicked = false;
		                    CheckForReviveOption();
                        }
                });
            }
        }
        
        /// <summary>
        /// Revive the player in the current level.
        /// </summary>
        public void RevivePlayer()
        {
	        Debug.Log("复活成功");
            RunManager.Instance.InitializeReviveRun();
        }

        /// <summary>
        /// Retry button callback
        /// </summary>
        public void ClickedRetry()
        {
            // Retry is accepted only in the last 4 seconds, which is also when Update shows the
            // button, and not once the countdown has failed the run.
            if(timeLeft < 4 && !timeout && !retryClicked  && !reviveClicked)
            {
                retryClicked = true;
                Timeout();
            }
        }
        
        /// <summary>
        /// Revive with currency button callback
        /// </summary>
        public void ClickedReviveWithCurrency()
        {
	        // Coins are spent only while the countdown runs and no revive has begun.
	        if(timeLeft > 0 && !reviveClicked)
            {
                int currentCoins = GameCurrencyManager.Instance.CurrentAmount;
                
                if (GameCurrencyManager.Instance.AttemptPurchase(Constants.REVIVE_COST))
                {
                    // Update Delta Logging
                    Logging.SendDeltaEvent.LogGameTransaction("coin",Constants.REVIVE_COST,"revive",1,currentCoins,"revive");
                    // purchased revive with currency
                    reviveClicked = true;
                    RunManager.Instance.InitializeReviveRun();
                }
            }
        }

        /// <summary>
        /// Unlike retry, back fails the run at any time, regardless of the countdown or a revive
        /// already under way.
        /// </summary>
        public void BackClicked()
        {
            retryClicked = true;
            Timeout();
        }
    }
}
