/*
 * Sets PlayerLeftJump and raises PlayerJumped when the Coin singleton's rigidbody stops touching
 * this object. Every collision exit is logged by rigidbody name.
 */
using System;
using HyperCasual.Extensions;
using UnityEngine;

namespace CoinRush.Components
{
    public class FinalJump : MonoBehaviour
    {
        public bool PlayerLeftJump;

        public event EventHandler PlayerJumped;

        public void OnCollisionExit(Collision other)
        {
            Debug.LogFormat("FinalJump::CollisionExit::{0}", other.rigidbody.name);

            if (other.rigidbody == Coin.Instance.Body)
            {
                PlayerLeftJump = true;
                this.Raise(PlayerJumped);
            }
        }
    } 
}
