/*
 * Logs and raises Entered whenever any collider enters this trigger, with no tag or layer check.
 */
using System;
using HyperCasual.Extensions;
using UnityEngine;

namespace CoinRush.Components
{
    public class EndTunnelTrigger : MonoBehaviour
    {
        public event EventHandler Entered;

        public void OnTriggerEnter(Collider other)
        {
            Debug.LogFormat("EndTunnelTrigger::TriggerEnter::{0}", other.name);
            this.Raise(Entered);
        }
    } 
}
