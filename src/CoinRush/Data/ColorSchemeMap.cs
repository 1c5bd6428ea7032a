using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace CoinRush.Data
{
    /// <summary>
    /// Maps levels to colour schemes: each scheme in turn covers LevelsPerScheme levels, then the
    /// list starts over.
    /// </summary>
    [CreateAssetMenu(fileName = "ColorSchemeMap", menuName = "[Coin Rush]/Color Scheme Map")]
    public class ColorSchemeMap : ScriptableObject
    {
        public int LevelsPerScheme = 1;
        public List<ColorSchemeData> Schemes;

        public List<ColorSchemeData> AvailableSchemes { get; private set; }

        /// <summary>
        /// Builds the runtime list once the map has been cloned, so the asset's own list is never
        /// touched; empty entries and repeats are dropped.
        /// </summary>
        public void UpdateLists()
        {
            AvailableSchemes = Schemes.Where(scheme => scheme != null).Distinct().ToList();
        }

        public ColorSchemeData GetScheme(int level)
        {
            return AvailableSchemes[(level / LevelsPerScheme) % AvailableSchemes.Count];
        }
    }
}
