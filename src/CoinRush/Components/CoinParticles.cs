/*
 * Shows a hit effect at the coin's position each time its Coin component raises
 * CollidedWithObstacle. Awake switches the HitParticles template off; the handler activates the
 * object that Perform returns for it and moves that object to the coin.
 */
using HyperCasual.Data;
using HyperCasual.Extensions;
using UnityEngine;
using static CoinRush.Utilities.GameUtilities.InstantiateEntity;

namespace CoinRush.Components
{
    public class CoinParticles : MonoBehaviour
    {
        public GameObject HitParticles;

        public void Awake()
        {
            HitParticles.SetActive(false);
            GetComponent<Coin>().CollidedWithObstacle += HandleObstacleCollision;
        }

        private void HandleObstacleCollision(object sender, ValueArgs<GameObject> args)
        {
            var hitParticles = Perform(HitParticles).SetActiveState(true).gameObject;
            hitParticles.transform.position = transform.position;
        }
    } 
}
