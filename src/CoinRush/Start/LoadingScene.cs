using UnityEngine;
using UnityEngine.UI;

namespace CoinRush.Start
{
    /// <summary>
    /// Scene 0: the loading bar. LoadMainMenu finds its "Slider" and "Text" children by name.
    /// </summary>
    internal static class LoadingScene
    {
        internal static void Build()
        {
            var menu = GameStart.Child(null, "LoadMainMenu", typeof(RectTransform), typeof(LoadMainMenu));
            GameStart.Child(menu.transform, "Slider", typeof(RectTransform), typeof(Slider));
            GameStart.Child(menu.transform, "Text", typeof(RectTransform), typeof(Text));
        }
    }
}
