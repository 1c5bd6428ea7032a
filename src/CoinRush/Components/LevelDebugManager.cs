/*
 * In debug builds, creates the debug view, debug menu and camera setup from the assigned prefabs.
 * It hides the menu and optionally shows the camera setup while a run is under way, then restores
 * the menu when the run finishes.
 */
using System.Collections.Generic;
using System.Diagnostics;
using CoinRush.Components.UIComponents.DebugUI;
using CoinRush.Utilities;
using HyperCasual.Extensions;
using UnityEngine;

namespace CoinRush.Components
{
  public class LevelDebugManager : MonoBehaviour
  {
    public GameObject DebugView;
    public GameObject DebugMenu;
    public GameObject DebugCameraSetup;
    public List<GameObject> CameraNodes;

    [Conditional("DEVELOPMENT_BUILD")]
    public void Start()
    {
      // Each field is overwritten with its created instance, so the prefab references are gone
      // afterwards and the run handlers act on the instances.
      if (UnityEngine.Debug.isDebugBuild)
      {
        DebugView = Utilities.GameUtilities.InstantiateEntity.Perform(DebugView).SetActiveSelf(true);
        DebugMenu = Utilities.GameUtilities.InstantiateEntity.Perform(DebugMenu).SetActiveSelf(true);
        DebugCameraSetup = Utilities.GameUtilities.InstantiateEntity.Perform(DebugCameraSetup).SetActiveSelf(false)
          .GetComponent<DebugCameraSetup>().Initialize(CameraNodes);

        RunManager.Instance.RunStarting += HandleRunStarted;
        RunManager.Instance.RunFinished += HandleRunFinished;
      }
    }


    private void HandleRunFinished(object sender, System.EventArgs args)
    {
      DebugMenu.SetActiveSelf(true);
      DebugCameraSetup.SetActiveSelf(false);
    }

    private void HandleRunStarted(object sender, System.EventArgs args)
    {
      DebugMenu.SetActiveSelf(false);
      // The camera setup appears during a run only when ActivateCameraSetupButtons.Active is set.
      DebugCameraSetup.SetActiveSelf(ActivateCameraSetupButtons.Active);
    }
  }
}
