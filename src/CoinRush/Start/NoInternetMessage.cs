using HyperCasual.PsdkSupport;
using UnityEngine;
using UnityEngine.UI;

namespace CoinRush.Start
{
    /// <summary>
    /// The no-internet message: NoInternetHUD on its own object, its panel hidden on the canvas.
    /// </summary>
    internal static class NoInternetMessage
    {
        internal static void Build(Transform canvas)
        {
            var hud = GameStart.Child(null, "NoInternetHUD", typeof(NoInternetHUD)).GetComponent<NoInternetHUD>();
            hud.panel = ScreenTemplates.Ui(canvas, "NoInternetMessage");
            ScreenTemplates.Label<Text>(hud.panel, "NoInternetText", "网络连接失败");
            ScreenTemplates.AddButton(hud.panel, "NoInternetCloseButton", hud.Hide);
            hud.panel.SetActive(false);
        }
    }
}
