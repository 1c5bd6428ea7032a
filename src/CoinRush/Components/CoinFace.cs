/*
 * Swaps the coin's face material between happy and stressed as the coin touches or leaves any
 * collider tagged Floor, and turns stressed when the coin's Died event fires. On a skin change,
 * the face plane stays active only when the current skin data reports a double-sided skin.
 */
using CoinRush.Skins;
using UnityEngine;

namespace CoinRush.Components
{
    public class CoinFace : MonoBehaviour
    {
        public Material HappyMaterial;
        public Material StressedMaterial;
        public Renderer ChangeTarget;

        public Coin Coin{ get; private set; }

        public Rigidbody Body { get; private set; }

        /// <summary>
        /// Leaving the floor counts as stress, so a coin in the air shows the stressed material
        /// until its next floor contact.
        /// </summary>
        public void OnCollisionExit(Collision data)
        {
            var other = data.collider;
            if (other.CompareTag("Floor"))
                SetStressed();
        }

        public void OnCollisionEnter(Collision data)
        {
            var other = data.collider;
            if (other.CompareTag("Floor"))
                SetHappy();
        }

        public void Awake()
        {
            Body = GetComponent<Rigidbody>();
            Coin = GetComponent<Coin>();
            Coin.Died += (a, b) => SetStressed();
            Coin.ChangedSkin += (a,b) => ChangeFace();
        }

        public void SetHappy()
        {
            // Assigning sharedMaterial swaps the renderer's shared material rather than creating a
            // per-renderer copy.
            ChangeTarget.sharedMaterial = HappyMaterial;
        }

        public void SetStressed()
        {
            ChangeTarget.sharedMaterial = StressedMaterial;
        }

        public void ChangeFace()
        {
            bool isDoubleSided = SkinsState.instance.skinsData.GetIsDoubleSided();
            ChangeTarget.gameObject.SetActive(isDoubleSided);
            // ^ We fill the face with a single-sided plane obj.
            // If the skin applied is also single-sided, then we need to deactivate this object.
        }
    } 
}
