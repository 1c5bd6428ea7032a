/*
 * Switches among a list of selectable level cameras and drives the separate player-follow,
 * tunnel-entry and tunnel virtual cameras around the coin. Initialize restores the saved camera
 * index, subscribes to run and coin events, and activates only the chosen target; ChangeCamera
 * cycles to the next one and saves it. On the first run (ConsecutiveRuns == 0), run initialization
 * restores saved transforms and run start points every target and the tunnel camera at the coin.
 * Falling detaches them. Tunnel entry turns on the entry camera, and a coroutine hands over to the
 * tunnel camera one second later.
 */
using System.Collections.Generic;
using System.Linq;
using Cinemachine;
using CoinRush.Data;
using CoinRush.Extensions;
using HyperCasual.Extensions;
using UnityEngine;

namespace CoinRush.Components
{
  public class LevelCamaraManager : MonoBehaviour
  {
    /// <summary>
    /// Position in Targets of the active camera, restored from GamePrefs; it must stay below
    /// Targets.Count or GetActiveTarget and ToggleCurrent throw.
    /// </summary>
    public int Index;
    public GameObject MainCamera;
    public List<GameObject> Targets;
    public CinemachineVirtualCamera playerFollowCam;
    public CinemachineVirtualCamera enterTunnelCam;
    public CinemachineVirtualCamera tunnelCam;
    public Transform enterTunnelCamHolder;

    /// <summary>
    /// Only the first instance to wake is stored; later instances leave it unchanged.
    /// </summary>
    public static LevelCamaraManager Instance;

    public RunManager Run
    {
      get
      {
        return RunManager.Instance;
      }
    }

    public GameObject GetActiveTarget()
    {
      return Targets[Index];
    }

    void Awake()
    {
      if (Instance == null)
      {
        Instance = this;
      }
    }

    /// <summary>
    /// Must run after RunManager.Instance and Coin.Instance exist, because it subscribes to both
    /// directly.
    /// </summary>
    public void Initialize()
    {
      Debug.Log("LevelCameraManager::Initializing");

      Index = GamePrefs.GetLevelCamera();

      Run.RunInitialized += HandleRunInitialize;
      Run.RunStarting += HandleRunStarting;
      Coin.Instance.Falling += HandleFalling;
      Coin.Instance.EnteringSegment += EnteringSegment;

      ToggleCurrent();
    }

    void EnteringSegment(object sender, System.EventArgs args)
    {
      playerFollowCam.GetComponent<TransformReset>().ResetToSaved();
      playerFollowCam.gameObject.SetActiveState(true);
    }

    private void HandleFalling(object sender, System.EventArgs args)
    {
      Debug.Log("掉落");
      Debug.Log("LevelCameraManager::Handling Falling");

      foreach (var target in GenerateFullCameraTargets())
      {
        var camera = target.GetComponent<CinemachineVirtualCamera>();
        // Clearing Follow and LookAt leaves each camera where it is, so the coin drops out of
        // frame instead of being tracked down.
        camera.Follow = null;
        camera.LookAt = null;
      }
    }

    private void HandleRunStarting(object sender, System.EventArgs args)
    {
      Debug.Log("LevelCameraManager::Handling Run Starting");

      if (Run.ConsecutiveRuns == 0)
      {
        InitializeCameras();
      }
    }

    private void HandleRunInitialize(object sender, System.EventArgs args)
    {
      Debug.Log("LevelCameraManager::Handling Run Initialized");

      if (Run.ConsecutiveRuns == 0)
      {
        ResetCamerasWithMain();
      }
    }

    public void InitializeCameras()
    {
      Debug.Log("LevelCameraManager::Initializing Cameras");
      // Covers every selectable target plus the tunnel camera; the true argument finds the
      // TransformReset child even when it is inactive.
      foreach (var target in GenerateFullCameraTargets())
      {
        var camera = target.GetComponent<CinemachineVirtualCamera>();
        camera.Follow = Coin.Instance.FollowTarget;
        camera.LookAt = Coin.Instance.FollowTarget;
        target.GetComponentInChildren<TransformReset>(true).ResetToSaved();
      }
    }

    public void ResetVirtualCameras()
    {
      foreach (var target in GenerateFullCameraTargets())
      {
        var camera = target.GetComponent<CinemachineVirtualCamera>();
        camera.Follow = null;
        camera.LookAt = null;
        target.GetComponentInChildren<TransformReset>(true).ResetToSaved();
      }
    }

    public void ResetCamerasWithMain()
    {
      Debug.Log("LevelCameraManager::Resetting Cameras");

      MainCamera.GetComponentInChildren<TransformReset>().ResetToSaved();
      ResetVirtualCameras();
    }

    public void ChangeCamera()
    {
      // Wraps around: with 3 targets, index 2 becomes 0. It is saved before activation so the next
      // Initialize restores this choice.
      Index = (Index + 1) % (Targets.Count);
      GamePrefs.SetLevelCamera(Index);
      ToggleCurrent();
    }

    private void ToggleCurrent()
    {
      for (int i = 0; i < Targets.Count; i++)
      {
        Targets[i].SetActiveState(Index == i);
      }

      // Replaces the global CameraController with the one on the newly active target, so every
      // target needs that component.
      CameraController.Instance = Targets[Index].GetComponent<CameraController>();
      CameraController.Instance.SetParams();
    }

    private List<GameObject> GenerateFullCameraTargets()
    {
      // ToList copies the list, so adding the tunnel camera never grows Targets itself.
      var cameraTargets = Targets.ToList();
      cameraTargets.Add(tunnelCam.gameObject);
      return cameraTargets;
    }

    public void StartFollowingPlayer()
    {
      tunnelCam.gameObject.SetActiveState(false);
      MainCamera.GetComponent<TransformReset>().ResetToSaved();
      playerFollowCam.gameObject.SetActiveState(true);
    }

    public void StopFollowingPlayer()
    {
      enterTunnelCam.gameObject.SetActiveState(false);
      tunnelCam.gameObject.SetActiveState(false);
      playerFollowCam.gameObject.SetActiveState(false);
    }

    public void StartEnterTunnelCam(LevelEndSegment endSegment)
    {
      enterTunnelCamHolder.position = endSegment.EndTunnelEntryCamStart.position;
      playerFollowCam.gameObject.SetActive(true);
      tunnelCam.gameObject.SetActive(false);
      enterTunnelCam.gameObject.SetActiveState(true);
      // Started by name, so renaming HandleAnimationEnd without updating this string stops the
      // switch to the tunnel camera.
      StartCoroutine("HandleAnimationEnd");
    }

    public void StartTunnelCam()
    {
      tunnelCam.gameObject.SetActiveState(true);
      playerFollowCam.gameObject.SetActiveState(false);
      enterTunnelCam.gameObject.SetActiveState(false);
    }

    public System.Collections.IEnumerator HandleAnimationEnd()
    {
      // WaitForSeconds uses scaled time, so a changed Time.timeScale changes how long the entry
      // camera stays on.
      yield return new WaitForSeconds(1f);
      StartTunnelCam();
    }
  }

}
