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

        private void OnDestroy()
        {
            ColliderTriggerReporter3D.TriggerEnterEvent -= ColliderTriggerReporter3D_TriggerEnterEvent;
            ColliderTriggerReporter3D.TriggerExitEvent -= ColliderTriggerReporter3D_TriggerExitEvent;
            ColliderTriggerReporter3D.CollisionEnterEvent -= ColliderTriggerReporter3D_CollisionEnterEvent;
        }

        private void ColliderTriggerReporter3D_CollisionEnterEvent(GameObject arg1, Collision arg2)
        {
            if (arg1.CompareTag("Enemy"))
            {
                // God mode returns from the whole handler, so the floor and ramp checks below are
                // skipped too.
                if (CoinRush.Components.RunManager.Instance.godModeActive)
                {
                    return;
                }
                // Enemy against player damages the player coin; enemy against enemy falls through
                // to the enemy reactions below; any other contact is ignored.
                if (arg2.gameObject.CompareTag("Player"))
                {
                    
                    Coin.Instance.HitObstacle(arg1.gameObject);
                    CoinRush.Logging.SendDeltaEvent.LogObstacleInfo(arg1.gameObject.name);
                }
                else if (arg2.gameObject.CompareTag("Enemy"))
                {
                }
                else
                {
                    return;
                }

                // The enemy coin is looked up on parents, the follower only on this object.
                var enemy_coin = arg1.gameObject.GetComponentInParent<EnemyCoin>();
                if (enemy_coin != null)
                {
                    enemy_coin.HitObstacle(arg2.gameObject);
                }

                var follower = arg1.gameObject.GetComponent<Follower>();
                if (follower != null)
                {
                    follower.HitObstacle(arg2.gameObject);
                }
            }

            // Contact seen from the player's side, against an enemy.
            if (arg1.CompareTag("Player"))
            {
                if (CoinRush.Components.RunManager.Instance.godModeActive)
                {
                    return;
                }
                if (arg2.gameObject.CompareTag("Enemy"))
                {
                    Coin.Instance.HitObstacle(arg2.gameObject);
                    CoinRush.Logging.SendDeltaEvent.LogObstacleInfo(arg2.gameObject.name);
                }
            }

            // A floor touching a detector makes the coin fall; the trigger handler does the same.
            if (arg1.CompareTag("Floor") && arg2.gameObject.CompareTag("Detector"))
            {
                Coin.Instance.Fall2();
            }

            // Landing check runs on any player contact with a ramp and passes its Accelerator.
            if (arg1.CompareTag("Player") && arg2.gameObject.CompareTag("Ramp"))
            {
                Coin.Instance.CheckIfCoinHasLanded(arg2.gameObject.GetComponent<Accelerator>());
            }
        }

        private void ColliderTriggerReporter3D_TriggerEnterEvent(GameObject arg1, Collider arg2)
        {
            if (arg1.CompareTag("Player") && (arg2.gameObject.CompareTag("Accelerator")))
            {
                Coin.Instance.SetAccelerator(arg2.gameObject.GetComponent<Accelerator>());
            }

            if (arg1.CompareTag("Floor") && arg2.gameObject.CompareTag("Detector"))
            {
                detectorHits++;
                Coin.Instance.Fall2();
                detectorHits = 0;
            }
        }

        private void ColliderTriggerReporter3D_TriggerExitEvent(GameObject arg1, Collider arg2)
        {
            if (arg1.CompareTag("Player") && arg2.gameObject.CompareTag("Accelerator"))
            {
                // Leaving an accelerator trigger clears it, so boosts apply only while inside.
                Coin.Instance.SetAccelerator(null);
            }
            // The jump fires on leaving the ramp trigger, not on entering it.
            if (arg1.CompareTag("Player") && arg2.gameObject.CompareTag("RampAccelerator"))
            {
                Coin.Instance.Jump();
            }
            // Camera follow starts and stops when the player leaves the marker triggers.
            if (arg1.CompareTag("Player") && arg2.gameObject.CompareTag("StartPlayerCam"))
            {
                CoinRush.Components.LevelCamaraManager.Instance.StartFollowingPlayer();
            }

            if (arg1.CompareTag("Player") && arg2.gameObject.CompareTag("StopPlayerCam"))
            {
                CoinRush.Components.LevelCamaraManager.Instance.StopFollowingPlayer();
            }
        }

    }
}
