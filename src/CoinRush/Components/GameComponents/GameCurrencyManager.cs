/*
 * Holds the player's currency for the session and mirrors it to GamePrefs. Awake registers the
 * static Instance, and Initialize must then load the saved amount, since CurrentAmount starts at
 * zero. Add applies a signed change, clamps the total at zero, saves it, and raises CurrencyAdded
 * with the requested delta, then CurrencyChanged with the old and new totals. AttemptPurchase
 * deducts through Add only when the balance covers the cost.
 */
using System;
using CoinRush.Data;
using HyperCasual.Data;
using HyperCasual.Extensions;
using HyperCasual.Extensions.ComponentExtensions;
using UnityEngine;

namespace CoinRush.Components.GameComponents
{ 
    public class GameCurrencyManager : MonoBehaviour
    {
        public static GameCurrencyManager Instance { get; private set; }

        public static bool Exists => Instance != null;

        public int CurrentAmount
        {
            get;
            private set;
        }

        public event EventHandler<IntChangedArgs> CurrencyChanged;
        public event EventHandler<IntArgs> CurrencyAdded;

        /// <summary>
        /// Get a reference from this Game Component.
        /// </summary>
        /// <typeparam name="T">The Game Component's type.</typeparam>
        /// <returns>The Game Component of type T, if exists. Otherwise null.</returns>
        public static T Get<T>() where T: Component
        {
            return Instance.GetComponent<T>();
        }

        public void Add(int value)
        {
            var prevValue = CurrentAmount;
            CurrentAmount += value;
            // Example: 30 plus -50 gives -20, which is stored as 0, while CurrencyAdded still
            // reports -50.
            CurrentAmount = CurrentAmount < 0 ? 0 : CurrentAmount;
            GamePrefs.Currency.Set(CurrentAmount);
            this.Raise(CurrencyAdded, new IntArgs(value));
            this.Raise(CurrencyChanged, new IntChangedArgs(prevValue, CurrentAmount));
        }

        public int GetCurrencyAmmount()
        {
            return CurrentAmount;
        }

        #region Lifecycle

        public void Initialize()
        {
            this.LogInitialize();
            CurrentAmount = GamePrefs.Currency.Get();
        }

        #endregion

        public bool AttemptPurchase(int cost)
        {
            if(HasEnoughCurrency(cost))
            {
                Add(-cost);
                return true;
            }

            return false;
        }

        public bool HasEnoughCurrency(int ammountNeeded)
        {
            // A cost equal to the balance passes and leaves exactly zero after the purchase.
            return CurrentAmount >= ammountNeeded;
        }

        public void Awake()
        {
            this.LogAwake();
            Instance = this;
        }
    }
}
