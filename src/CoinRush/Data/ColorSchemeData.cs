/*
 * An asset type, creatable from the editor's create menu, holding one colour scheme's floor and
 * obstacle materials and its fog and background colours.
 */
using UnityEngine;

namespace CoinRush.Data
{
    [CreateAssetMenu(fileName = "ColorScheme", menuName = "[Coin Rush]/Color Scheme Data")]
    public class ColorSchemeData : ScriptableObject
    {
        public Material FloorMaterial;
        public Material ObstacleMaterial;
        public Color FogColor = Color.white;
        public Color BackgroundColor = Color.white;
    }
}
