/*
 * Routes physics contacts reported by ColliderTriggerReporter3D to the game's singletons, picking
 * the action from the tags of the reporting object and of the object it touched. Awake subscribes
 * three handlers to the reporter's static events, and OnDestroy removes them. Collisions decide
 * obstacle hits for the player coin, enemy coins and followers, which are skipped while
 * RunManager's god mode is on, and also handle floor and ramp contacts. Trigger enters and exits
 * set or clear the coin's Accelerator, make it jump, and start or stop the camera following the
 * player.
 */
using CoinRush.Audio;
using UnityEngine;

namespace CoinRush
{
    public class CollisionManager : MonoBehaviour
    {

        private bool playedEnterReg = false;
        private int detectorHits = 0;
        /// <summary>
        /// Static events, so these handlers run for every reporter in the scene, until this
        /// manager is destroyed with its scene.
        /// </summary>
        private void Awake()
        {
            ColliderTriggerReporter3D.TriggerEnterEvent += ColliderTriggerReporter3D_TriggerEnterEvent;
            ColliderTriggerReporter3D.TriggerExitEvent += ColliderTriggerReporter3D_TriggerExitEvent;
            ColliderTriggerReporter3D.CollisionEnterEvent += ColliderTriggerReporter3D_CollisionEnterEvent;
        }

        /// <summary>
        /// Removing the same handlers stops the static events from holding this destroyed component
        /// and calling into it after its scene unloads.
        /// </summary>
        private void OnDestroy()
        {
            ColliderTriggerReporter3D.TriggerEnterEvent -= ColliderTriggerReporter3D_TriggerEnterEvent;
            ColliderTriggerReporter3D.TriggerExitEvent -= ColliderTriggerReporter3D_TriggerExitEvent;
            ColliderTriggerReporter3D.CollisionEnterEvent -= ColliderTriggerReporter3D_CollisionEnterEvent;
        }

        /// <summary>
        /// A GameObject has a single tag, so the Enemy and Floor blocks exclude each other and the
        /// Player blocks, though a Player reporter passes through both Player checks.
        /// </summary>
        private void ColliderTriggerReporter3D_CollisionEnterEvent(GameObject reporter, Collision collision)
        {
            if (reporter.CompareTag("Enemy"))
            {
                if (CoinRush.Components.RunManager.Instance.godModeActive)
                {
                    return;
                }
                if (collision.gameObject.CompareTag("Player"))
                {
                    
                    // The player ran into this enemy reporter, so the player coin takes the hit
                    // with the enemy as its obstacle. Control then falls through so the enemy's
                    // own components below are told as well.
                    Coin.Instance.HitObstacle(reporter.gameObject);
                    CoinRush.Logging.SendDeltaEvent.LogObstacleInfo(reporter.gameObject.name);
                }
                else if (collision.gameObject.CompareTag("Enemy"))
                {
                }
                else
                {
                    // Contacts with objects tagged neither Player nor Enemy end here. An
                    // Enemy-Enemy contact skips the player hit but still reaches the enemy
                    // components.
                    return;
                }

                // EnemyCoin is searched from the reporter up through its parents, while Follower
                // must sit on the reporter itself; either one may be absent and is then skipped.
                var enemy_coin = reporter.gameObject.GetComponentInParent<EnemyCoin>();
                if (enemy_coin != null)
                {
                    enemy_coin.HitObstacle(collision.gameObject);
                }

                var follower = reporter.gameObject.GetComponent<Follower>();
                if (follower != null)
                {
                    follower.HitObstacle(collision.gameObject);
                }
            }

            if (reporter.CompareTag("Player"))
            {
                if (CoinRush.Components.RunManager.Instance.godModeActive)
                {
                    // This return leaves the whole handler, so a Player contact in god mode also
                    // skips the Ramp landing check further down.
                    return;
                }
                if (collision.gameObject.CompareTag("Enemy"))
                {
                    // Here the player is the reporter, so the obstacle passed on and logged is the
                    // other object.
                    Coin.Instance.HitObstacle(collision.gameObject);
                    CoinRush.Logging.SendDeltaEvent.LogObstacleInfo(collision.gameObject.name);
                }
            }

            if (reporter.CompareTag("Floor") && collision.gameObject.CompareTag("Detector"))
            {
                Coin.Instance.Fall2();
            }

            if (reporter.CompareTag("Player") && collision.gameObject.CompareTag("Ramp"))
            {
                // GetComponent gives null for a ramp without an Accelerator, and that null is
                // passed on as is.
                Coin.Instance.CheckIfCoinHasLanded(collision.gameObject.GetComponent<Accelerator>());
            }
        }

        private void ColliderTriggerReporter3D_TriggerEnterEvent(GameObject reporter, Collider other)
        {
            if (reporter.CompareTag("Player") && (other.gameObject.CompareTag("Accelerator")))
            {
                Coin.Instance.SetAccelerator(other.gameObject.GetComponent<Accelerator>());
            }

            if (reporter.CompareTag("Floor") && other.gameObject.CompareTag("Detector"))
            {
                detectorHits++;
                Coin.Instance.Fall2();
                detectorHits = 0;
            }
        }

        private void ColliderTriggerReporter3D_TriggerExitEvent(GameObject reporter, Collider other)
        {
            if (reporter.CompareTag("Player") && other.gameObject.CompareTag("Accelerator"))
            {
                Coin.Instance.SetAccelerator(null);
            }
            if (reporter.CompareTag("Player") && other.gameObject.CompareTag("RampAccelerator"))
            {
                // The jump fires when the player leaves the RampAccelerator trigger, not when it
                // enters.
                Coin.Instance.Jump();
            }
            if (reporter.CompareTag("Player") && other.gameObject.CompareTag("StartPlayerCam"))
            {
                CoinRush.Components.LevelCamaraManager.Instance.StartFollowingPlayer();
            }

            if (reporter.CompareTag("Player") && other.gameObject.CompareTag("StopPlayerCam"))
            {
                CoinRush.Components.LevelCamaraManager.Instance.StopFollowingPlayer();
            }
        }

    }
}
