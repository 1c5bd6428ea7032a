using UnityEngine;
using UnityEngine.UI;

namespace CoinRush.Start
{
    /// <summary>
    /// Scene 0: the loading bar. LoadMainMenu finds its "Slider" and "Text" children by name. The
    /// channel SDK's manager starts here, so its ads are loaded by the time the game opens; it
    /// keeps itself across scenes.
    /// </summary>
    internal static class LoadingScene
    {
        internal static void Build()
        {
            GameStart.Child(null, "CalralorSDKManager", typeof(CalralorSDKManager));
            var menu = GameStart.Child(null, "LoadMainMenu", typeof(RectTransform), typeof(LoadMainMenu));
            GameStart.Child(menu.transform, "Slider", typeof(RectTransform), typeof(Slider));
            GameStart.Child(menu.transform, "Text", typeof(RectTransform), typeof(Text));
        }
    }
}
