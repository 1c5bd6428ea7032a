/*
 * Writes the current currency amount into Display through the Format string on each enable or
 * explicit Refresh. It does not follow later currency changes on its own.
 */
using CoinRush.Components.GameComponents;
using UnityEngine;
using UnityEngine.UI;

namespace CoinRush.Components.UIComponents
{
    public class ShowCurrentCurrency : MonoBehaviour
    {
        public Text Display;

        public string Format;

        public void Refresh()
        {
            Display.text = string.Format(Format, GameCurrencyManager.Instance.CurrentAmount);
        }

        public void OnEnable()
        {
            Refresh();
        }
    }
}
