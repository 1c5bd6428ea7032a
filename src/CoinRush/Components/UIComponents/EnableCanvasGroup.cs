using UnityEngine;

namespace CoinRush.Components.UIComponents
{
    /// <summary>
    /// Makes the object's CanvasGroup (the HUD with the pause button) clickable again.
    /// </summary>
    public class EnableCanvasGroup : MonoBehaviour
    {
        public void EnableButton()
        {
            GetComponent<CanvasGroup>().interactable = true;
        }
    }
}
