/*
 * Enables the handle Animator on the next RunStarting after InitializeForRun. The handler removes
 * itself when it runs, so each subscription fires once. An unassigned animator is skipped.
 */
using HyperCasual.Extensions;
using UnityEngine;


namespace CoinRush.Components
{
    // Activates handle animation when run started for level having this as a segment
    public class LevelNewStartSegment : MonoBehaviour
    {
        public Animator HandleAnimator;

        public LevelNewStartSegment InitializeForRun()
        {
            Debug.Log("LevelNewStartSegment::Initializing For Run");
            RunManager.Instance.RunStarting += HandleRunStarting;
            return this;
        }

        private void HandleRunStarting(object sender, System.EventArgs args)
        {
            Debug.Log("LevelNewStartSegment::Handling Run Started");
            RunManager.Instance.RunStarting -= HandleRunStarting;
            if (HandleAnimator != null)
                HandleAnimator.enabled = true;
        }
    }
}
