using UnityEngine;

namespace HyperCasual.Extensions
{
    public static class ColorExtensions
    {
        /// <summary>
        /// A copy of the colour with the given alpha.
        /// </summary>
        public static Color SetAlpha(this Color color, float alpha)
        {
            color.a = alpha;
            return color;
        }
    }
}
