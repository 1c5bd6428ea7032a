/*
 * Debug toggle for a static Active flag that every instance shares and that persists across
 * enables. Each click flips the flag and tints the button yellow when on and white when off.
 * OnEnable reapplies the tint so it matches the current flag.
 */
using UnityEngine;
using UnityEngine.UI;

namespace CoinRush.Components.UIComponents.DebugUI
{
    public class ActivateCameraSetupButtons : MonoBehaviour
    {
        public static bool Active
        {
            get;
            private set;
        }

        public Button Button
        {
            get;
            private set;
        }

        public void Awake()
        {
            Button = GetComponent<Button>();
            Button.onClick.AddListener(ToggleState);
        }

        public void OnEnable()
        {
            Button.GetComponent<Image>().color = Active ? Color.yellow : Color.white;
        }

        private void ToggleState()
        {
            Active = !Active;
            Button.GetComponent<Image>().color = Active ? Color.yellow : Color.white;
        }
    }
}
