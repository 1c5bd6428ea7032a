using System.Collections.Generic;
using System.Linq;
using CoinRush.Data;
using UnityEngine;

namespace CoinRush.Skins
{
    /// <summary>
    /// Owns the skin catalogue for the whole session; the first instance is kept across scene
    /// loads.
    /// </summary>
    public class SkinsState : MonoBehaviour
    {
        public static SkinsState instance;

        public SkinsData skinsData;

        /// <summary>
        /// Set when RefreshUnlockConditions unlocks skins; the skins screen clears it once seen.
        /// </summary>
        public bool HasNewSkins { get; set; }

        private void Awake()
        {
            if (instance != null && instance != this)
            {
                Destroy(gameObject);
                return;
            }
            instance = this;
            DontDestroyOnLoad(gameObject);
        }

        public int GetTotalNumOfSkins()
        {
            return skinsData.Count;
        }

        public int GetNumOfPremiumSkins()
        {
            return skinsData.list.Count(skin => skin.isPremium);
        }

        /// <summary>
        /// Saves as unlocked every normal skin whose condition is now met but was not saved yet,
        /// and returns those skins in catalogue order.
        /// </summary>
        public List<SkinConfig> RefreshUnlockConditions()
        {
            var unlocked = new List<SkinConfig>();
            foreach (var skin in skinsData.list)
            {
                bool saved = PlayerPrefs.GetInt("skin_" + skin.id, 0) == 1;
                if (skin.isPremium || skin.isDefault || saved || !skin.condition.DidComplete)
                    continue;

                skin.Unlocked = true;
                unlocked.Add(skin);
            }

            if (unlocked.Count > 0)
                HasNewSkins = true;
            return unlocked;
        }
    }
}
