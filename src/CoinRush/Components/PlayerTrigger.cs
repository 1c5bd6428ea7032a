using System;
using UnityEngine;
using HyperCasual.Extensions;

namespace CoinRush.Components
{
    /// <summary>
    /// Player trigger.
    /// </summary>
    public class PlayerTrigger : MonoBehaviour
    {
        /// <summary>
        /// Entered.
        /// </summary>
        public event EventHandler Entered;

        /// <summary>
        /// Raises the trigger enter event.
        /// </summary>
        /// <param name="other">Other.</param>
        public void OnTriggerEnter(Collider other)
        {
            Debug.LogFormat("PlayerTrigger::TriggerEnter::{0}", other.name);
            // Raised for any collider that enters, since nothing here filters by type; the logged
            // name tells them apart.
            this.Raise(Entered);
        }
    }
}
