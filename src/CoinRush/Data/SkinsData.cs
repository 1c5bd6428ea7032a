using System.Collections.Generic;
using System.Linq;
using HyperCasual;
using UnityEngine;

namespace CoinRush.Data
{
    /// <summary>
    /// The skin catalogue. The current skin is the selected one while it is unlocked, else the
    /// default skin, else the first.
    /// </summary>
    [CreateAssetMenu(fileName = "SkinsData", menuName = "[Skins]/Skins Data")]
    public class SkinsData : ScriptableObject
    {
        /// <summary>
        /// The same key the skin screens write after selecting a skin, and analytics reads.
        /// </summary>
        private const string SelectedSkinKey = "selected_screen";

        public List<SkinConfig> list;

        public static string CurrentSkinId
        {
            get { return HCPlayerPrefs.GetString(SelectedSkinKey, string.Empty); }
            set { HCPlayerPrefs.SetString(SelectedSkinKey, value); }
        }

        public int Count
        {
            get { return list.Count; }
        }

        public int UnlockedCount
        {
            get { return list.Count(skin => skin.Unlocked); }
        }

        public int CurrentSkinIndex
        {
            get
            {
                string id = CurrentSkinId;
                int index = list.FindIndex(skin => skin.id == id && skin.Unlocked);
                if (index < 0)
                    index = list.FindIndex(skin => skin.isDefault);
                return index < 0 ? 0 : index;
            }
        }

        public Material GetCurrentMaterial()
        {
            return list[CurrentSkinIndex].material;
        }

        public Mesh GetCurrentMesh()
        {
            return list[CurrentSkinIndex].mesh;
        }

        public bool GetIsDoubleSided()
        {
            return list[CurrentSkinIndex].isDoubleSidedSkin;
        }
    }
}
