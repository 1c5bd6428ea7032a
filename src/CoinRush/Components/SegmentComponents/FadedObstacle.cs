/*
 * Declares an empty component with no fields or behaviour.
 */
using CoinRush.Adapters;
using CoinRush.Utilities;
using UnityEngine;
using UnityEngine.UI;
namespace CoinRush.Components.SegmentComponents
{
    public class FadedObstacle : MonoBehaviour
    {
    } 
}
