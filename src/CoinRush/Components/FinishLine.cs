/*
 * When anything enters the trigger, plays the Confetti sound and activates every object in
 * ActivateOnTouch. Repeated entries replay the sound.
 */
using System.Collections.Generic;
using HyperCasual.Extensions;
using UnityEngine;

namespace CoinRush.Components
{
    public class FinishLine : MonoBehaviour
    {
        public List<GameObject> ActivateOnTouch;

        public void OnTriggerEnter(Collider other)
        {
            SoundManager.Instance.PlayOverlappingSound("Confetti");
            foreach (var entity in ActivateOnTouch)
            {
                entity.SetActive(true);
            }
        }
    }
}
