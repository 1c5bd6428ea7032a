/*
 * Shows the tutorial image at full opacity each time it is enabled and waits TimeUntilFade
 * seconds. It then tweens the alpha to zero over FadeTime with LeanTween and deactivates the
 * object when done.
 */
using System.Collections;
using HyperCasual.Extensions;
using UnityEngine;
using UnityEngine.UI;

namespace CoinRush.Components
{
    public class FingerTutorial : MonoBehaviour
    {
        public float TimeUntilFade;

        public float FadeTime;

        public Image FadeTarget;

        public void OnEnable()
        {
            FadeTarget.color = FadeTarget.color.SetAlpha(1f);
            StartCoroutine(PerformFade());
        }

        private IEnumerator PerformFade()
        {
            yield return new WaitForSeconds(TimeUntilFade);
            // Storing the callback as an Action<float> selects the float overload of
            // LeanTween.value.
            System.Action<float> updateCallback = UpdateAlpha;
            var initialState = FadeTarget.color;
            LeanTween.value(gameObject, updateCallback, initialState.a, 0f, FadeTime)
                .setOnComplete(() => { gameObject.SetActiveState(false); });
        }

        private void UpdateAlpha(float value)
        {
            FadeTarget.color = FadeTarget.color.SetAlpha(value);
        }
    }
}
