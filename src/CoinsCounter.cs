/*
 * Shows the currency total in a UI Text, read at Start and again on each CurrencyAdded event. The
 * event's IntArgs are ignored, and the total is read again.
 */
using UnityEngine;
using UnityEngine.UI;
using CoinRush.Components.GameComponents;
using HyperCasual.Data;

public class CoinsCounter : MonoBehaviour
{
    public Text coinAmmount;

    void Start()
    {
        GameCurrencyManager.Instance.CurrencyAdded += CurrencyAdded;
        UpdateCounter();
    }

    private void CurrencyAdded(object sender, IntArgs e)
    {
        UpdateCounter();
    }

    void UpdateCounter()
    {
        coinAmmount.text = GameCurrencyManager.Instance.GetCurrencyAmmount().ToString();
    }

    void Update()
    {
    }
}
