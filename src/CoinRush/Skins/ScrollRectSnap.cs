using UnityEngine;
using UnityEngine.UI;

namespace CoinRush.Skins
{
    /// <summary>
    /// Pages a horizontal ScrollRect: when the pointer is up, the view eases to the nearest of
    /// PageCount evenly spaced pages.
    /// </summary>
    public class ScrollRectSnap : MonoBehaviour
    {
        public ScrollRect scrollRect;
        public int PageCount = 1;
        public float SnapSpeed = 10f;

        private void Update()
        {
            if (PageCount < 2 || Input.GetMouseButton(0))
                return;

            float step = 1f / (PageCount - 1);
            float current = scrollRect.horizontalNormalizedPosition;
            float target = Mathf.Round(current / step) * step;
            // Unscaled time, so the skins screen snaps while the game is paused.
            scrollRect.horizontalNormalizedPosition = Mathf.Lerp(current, target, SnapSpeed * Time.unscaledDeltaTime);
        }

        public void SetFirstPage()
        {
            scrollRect.horizontalNormalizedPosition = 0f;
        }
    }
}
