/*
 * UI button handler that asks the PSDK wrapper to open the achievements screen.
 */
using UnityEngine;
using HyperCasual.PsdkSupport;

public class AchievementsButton : MonoBehaviour
{
    public void OpenAchievements()
    {
        PSDKWrapper.Instance.RequestOpenAchivements();
    }
}
