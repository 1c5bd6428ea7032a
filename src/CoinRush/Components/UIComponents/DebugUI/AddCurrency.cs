/*
 * Debug button that adds Value to the game currency on each click. Awake treats the label's text
 * as a format string, so any {0} in it becomes Value.
 */
using CoinRush.Components.GameComponents;
using UnityEngine;
using UnityEngine.UI;

namespace CoinRush.Components.UIComponents.DebugUI
{
    public class AddCurrency : MonoBehaviour
    {
        public int Value;

        public Button Button;

        public void Awake()
        {
            Button.onClick.AddListener(PerformAddCurrency);
            var original = Button.GetComponentInChildren<Text>().text;
            Button.GetComponentInChildren<Text>().text = string.Format(original, Value);
        }

        private void PerformAddCurrency()
        {
            GameCurrencyManager.Instance.Add(Value);
        }
    } 
}
