/*
 * While the coin is alive, casts a ray straight down each frame to detect a fall. Any hit resets
 * both timers. With no hit, no-ground time accumulates, and passing TimeWithNoGroundMax calls
 * SetFreeFalling. Moving downward for FallTimeMax seconds calls it too.
 */
using UnityEngine;

namespace CoinRush.Components
{
    public class FallDetector : MonoBehaviour
    {
        public float TimeWithNoGroundMax;
        public float FallTimeMax;
        public float TimeFalling;
        public float TimeWithNoGround { get; private set; }

        public Coin Coin { get; private set; }

        public void Awake()
        {
            Coin = GetComponent<Coin>();
        }

        public void Update()
        {
            if (!Coin.alive)
                return;

            Ray ray = new Ray(transform.position, Vector3.down);
            RaycastHit hit;

            if (Physics.Raycast(ray, out hit))
            {
                TimeWithNoGround = 0f;
                TimeFalling = 0f;
                return;
            }
            else
            {
                TimeWithNoGround += Time.deltaTime;
                if (TimeWithNoGround > TimeWithNoGroundMax)
                {
                    Coin.SetFreeFalling();
                    return;
                }
                else if (TimeWithNoGround > 0.3f)
                {
                    Coin.StopCoinSound();
                }
            }

            // Rising or level movement resets the fall timer, so only continuous downward motion
            // counts.
            if (Coin.Body.velocity.y >= 0)
            {
                TimeFalling = 0f;
                return;
            }

            TimeFalling += Time.deltaTime;

            if (TimeFalling >= FallTimeMax)
            {
                Coin.SetFreeFalling();
            }
        }
    }
}
