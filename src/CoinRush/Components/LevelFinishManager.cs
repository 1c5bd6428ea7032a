/*
 * Runs the end-of-level sequence and the reset for the next level. HandleCoin disconnects the
 * joystick and starts a coroutine that slows the coin, slides it sideways to the landing target
 * and waits for the final jump. It then spins the coin graphics, steers the coin onto the landing
 * marker and holds 60% of its velocity for three seconds. End-segment triggers later restore time
 * scale, gravity, speed and rotation. ResetEndSegmentLocation moves the end segment so its End
 * lands at the world origin, carrying the coin and main camera along, and reattaches the cameras.
 */
using System.Collections;
using System.Linq;
using CoinRush.Data;
using CoinRush.Extensions;
using HyperCasual.Extensions;
using UnityEngine;
using Cinemachine;

namespace CoinRush.Components
{
  public class LevelFinishManager : MonoBehaviour
  {
    public Vector3 Gravity { get; private set; }
    public Coroutine RotationProcess { get; private set; }
    public GameObject EnterCamera;
    public GameObject TunnelCamera;

    public RunManager Run
    {
      get
      {
        return RunManager.Instance;
      }
    }

    public void Start()
    {
      // Baseline gravity that the speed-restore trigger returns to after PrepareForNextLevel
      // multiplies it.
      Gravity = Physics.gravity;
    }

    public Coroutine HandleCoin()
    {
      Debug.Log("LevelFinishManager::Overriding Coin Controls");

      Joystick.Instance.Disconnect();

      return StartCoroutine(PerformFinishAnimation());
    }

    public Coroutine ResetEndSegmentLocation()
    {
      return StartCoroutine(PrepareForNextLevel());
    }

    private IEnumerator PerformFinishAnimation()
    {
      var coin = Coin.Instance;
      coin.alive = true;
      coin.targetRatio = 0.0f;
      coin.CoinForwardSpeed = 8.5f;

      var layoutManager = GetComponent<LevelLayoutManager>();
      var segment = layoutManager.EndSegment;

      // Only these subscriptions make the later trigger passes restore speed and play the register
      // sound.
      segment.CameraEnterTrigger.Entered += HandleEnterCameraRequested;
      segment.CameraTunnelTrigger.Entered += HandleTunnelCameraRequested;
      segment.SpeedRestoreTrigger.Entered += HandleSpeedRestoreRequested;
      segment.RegisterTrigger.Entered += HandleRegisterTriggerEntered;

      var landingTransform = segment.LandingTarget;

      // Tweens only x over one second; forward motion along z continues from the coin itself.
      LeanTween.moveX(coin.gameObject, landingTransform.position.x, 1.0f);

      SoundManager.Instance.PlaySound("Jump");

      yield return new WaitUntil(() => segment.FinalJump.PlayerLeftJump);

      Debug.Log("LevelFinishManager::Player Jumped");
      SoundManager.Instance.StopSound("CoinRoll");

      coin.alive = false;
      SoundManager.Instance.PlaySound("Tunnel");

      RotationProcess = StartCoroutine(Rotate());
      yield return StartCoroutine(PerformLanding(landingTransform));
      // Snapshot after landing, scaled: (0, -5, 20) becomes (0, -3, 12). ApplyVelocity then
      // replaces y each frame with the live value, so only x and z are held.
      yield return StartCoroutine(ApplyVelocity(coin.Body.velocity * 0.6f));

      Debug.Log("LevelFinishManager::Sequence Completed");
    }

    private void HandleSpeedRestoreRequested(object sender, System.EventArgs args)
    {
      Time.timeScale = 1.0f;
      Physics.gravity = Gravity;

      StopRotation();

      Coin.Instance.ResetForwardSpeed();

      var layoutManager = GetComponent<LevelLayoutManager>();
      layoutManager.SetCurrentSegmentIndex(-1);
    }



    private void HandleRegisterTriggerEntered(object sender, System.EventArgs args)
    {
      SingletonLoad<SoundManager>.Instance.PlayConflictingSound("EnterRegister");
    }

    private void HandleTunnelCameraRequested(object sender, System.EventArgs args)
    {
    }

    private void HandleEnterCameraRequested(object sender, System.EventArgs args)
    {
    }

    private IEnumerator PrepareForNextLevel()
    {
      var cameraManager = GetComponent<LevelCamaraManager>();
      cameraManager.ResetVirtualCameras();

      var layoutManager = GetComponent<LevelLayoutManager>();
      var end_segment = layoutManager.EndSegment;

      var coin = Coin.Instance;
      var coin_position = coin.transform.position;

      // Multiplies whatever gravity is current, so it compounds if applied twice before the
      // speed-restore trigger resets it to the saved value.
      Physics.gravity = Physics.gravity * 4f;
      coin.CoinForwardSpeed = coin.OriginalForwardSpeed * 0.55f;
      Debug.Log("金币速度,PrepareForNextLevel:" + coin.CoinForwardSpeed);

      coin.transform.parent = end_segment.transform;
      // Places End at the world origin: with End at local (0, 0, 500) on an unrotated, unscaled
      // segment, the segment moves to (0, 0, -500). The parented coin moves by the same delta,
      // which is then added to the main camera to keep the framing.
      end_segment.transform.position = -end_segment.End.localPosition;

      var delta_position = coin.transform.position - coin_position;
      cameraManager.MainCamera.transform.position += delta_position;

      yield return new WaitUntil(() => true);

      Time.timeScale = 1.0f;
      coin.transform.parent = null;

      cameraManager.InitializeCameras();
    }

    private IEnumerator PerformLanding(Transform landing_marker)
    {
      Debug.Log("LevelFinishManager::Performing Landing");
      AchievementsManager.ReportFinishedLevel(RunManager.Instance.GetCurrentLevel());

      var coin = Coin.Instance;
      var rigidbody = coin.Body;
      rigidbody.useGravity = false;

      //This vector represent speed shift when coin is distanced from mark
      float impact_velocity = rigidbody.velocity.magnitude; // follow 1:1 with coin velocity
      // Aims at the marker while keeping the coin's current speed.
      Vector3 velocity = (landing_marker.position - coin.transform.position).normalized * impact_velocity;

      Vector3 mark_distance = landing_marker.position - coin.transform.position;

      // Only the z gap is checked: within 1 unit, or once the coin has passed the marker, the loop
      // ends and the coin snaps onto it.
      while (mark_distance.z > 1.0f)
      {
        // Blend factor deltaTime*10 is about 0.17 per frame at 60 fps, so the turn toward the
        // marker takes several frames.
        rigidbody.velocity = Vector3.Lerp(rigidbody.velocity, velocity, Time.deltaTime * 10.0f);
        velocity = (landing_marker.transform.position - coin.transform.position).normalized * impact_velocity;
        mark_distance = landing_marker.position - coin.transform.position;

        yield return null;
      }

      coin.transform.SetGlobalPosition(landing_marker.position);
      coin.transform.rotation = Quaternion.identity;
      rigidbody.useGravity = true;

      coin.RaiseCoinLanded();
    }

    private IEnumerator ApplyVelocity(Vector3 velocity)
    {
      float duration = 3.0f;

      while (duration > 0.0f)
      {
        velocity.y = Coin.Instance.Body.velocity.y;
        Coin.Instance.Body.velocity = velocity;

        duration -= Time.deltaTime;
        yield return null;
      }
    }

    private IEnumerator Rotate()
    {
      // Runs until StopRotation is called from the speed-restore trigger.
      while (true)
      {
        Coin.Instance.RotateGraphics();
        yield return null;
      }
    }

    private void StopRotation()
    {
      // Null until the finish sequence has started rotating the coin.
      if (RotationProcess != null)
      {
        StopCoroutine(RotationProcess);
      }
    }
  }
}
