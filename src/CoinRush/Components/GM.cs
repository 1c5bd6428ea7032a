/*
 * Stores itself in the static Inst and connects the joystick on Start. On GameStateManager's reset
 * it resets and reactivates the coin, then resets the segment holder; CoinFell ends the game.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace CoinRush.Components
{
    public class GM : MonoBehaviour
    {
        public static GM Inst;

        public Transform FollowTarget;
        public Vector3 CoinStartPos = new Vector3(0f, 1f, 0f);

        private void Awake()
        {
            Inst = this;
            GameStateManager.ResetEvent += GameStateManager_ResetEvent;
        }

        public void Start()
        {
            Joystick.Instance.Connect();
        }

        private void GameStateManager_ResetEvent()
        {
            Coin.Instance.Reset();
            Coin.Instance.Activate();
            SegmentHolder.Inst.Reset();
        }

        public void CoinFell()
        {
            GameStateManager.gameStateManager.EndGame();
        }
    }
}
