/*
 * Drives the player coin through a level. Each physics step it steers from joystick input, sets
 * the rigidbody velocity from a forward speed that an accelerator can raise, spins the visible
 * mesh and fades obstacles it has already passed. Trigger contacts with segment markers,
 * collectables and the finish line raise events, and HitObstacle or SetFreeFalling end the run.
 * The alive flag gates steering, fading, rolling sound and obstacle hits. ResetForwardSpeed and
 * Reset prepare a run, and Activate or SetCoinAlive starts it.
 */
using CoinRush.Components;
using CoinRush.Components.ABTest;
using CoinRush.Components.Levels;
using CoinRush.Components.SegmentComponents;
using CoinRush.Logging;
using CoinRush.Skins;
using HyperCasual.Core;
using HyperCasual.Data;
using HyperCasual.Extensions;
using System;
using UnityEngine;


public class Coin : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so the last coin to awake is the one other code reaches.
    /// </summary>
    public static Coin Instance { get; private set; }

    public Rigidbody Body;
    public Transform VisibilityMarker;
    public Material FadedObstacleMaterial;

    public float MaxAngle = 90f;
    public float CoinRotateSpeed = 100f;
    public float CoinForwardSpeed = 10f;
    public float DecelDragFactor = 0.05f;
    /// <summary>
    /// Starts true, so the landing sound only plays after Jump has cleared it.
    /// </summary>
    private bool coinIsLanded = true;

    public float AngleLerp;
    public float MaxYvel = 5f;

    public Transform body;
    public Transform graphics;
    public Transform FollowTarget;

    public GameObject MaterialAndMeshHolder;
    public GameObject TrailRenderer;

    /// <summary>
    /// Spin angle of the graphics about local X, kept below 360 by RotateGraphics.
    /// </summary>
    public float currentGraphicAngle;
    public bool alive;
    /// <summary>
    /// Steering input in the joystick's x range; currentRatio eases toward it each physics step.
    /// </summary>
    public float targetRatio;
    public float currentRatio;
    private float currentForwardSpeed;
    /// <summary>
    /// Degrees of spin per unit of forward speed, so the spin rate scales with speed.
    /// </summary>
    private float coinRotateSpeedFactor;

    private bool coinFailed;

    public float TimeUntilDeath = 0.5f;
    public float DeathVel = 2000f;

    public Accelerator currentAccelerator;


    private float turningSoundTime;
    private float turningSoundTimeMax = 2f;

    private bool shouldTurn = true;

    private void Awake()
    {
        Body = GetComponent<Rigidbody>();
        // original speed
        OriginalForwardSpeed = CoinForwardSpeed;
        Instance = this;
    }

    /// <summary>
    /// Captured from the inspector value of CoinForwardSpeed in Awake and used as the baseline
    /// speed for each run.
    /// </summary>
    public float OriginalForwardSpeed { get; private set; }

    public void SetNewModelAndMaterial()
    {
        Material currentMaterial = SkinsState.instance.skinsData.GetCurrentMaterial();
        Mesh currentMesh = SkinsState.instance.skinsData.GetCurrentMesh();
        MaterialAndMeshHolder.GetComponent<MeshFilter>().mesh = currentMesh;
        MaterialAndMeshHolder.GetComponent<MeshRenderer>().material = currentMaterial;

        this.Raise(ChangedSkin);
    }

    public void SetCoinAlive(bool value)
    {
        alive = value;
    }

    public void ResetForwardSpeed()
    {
        int level = RunManager.Instance.GetComponent<LevelFunnelManager>().LevelList.CurrentLevel;
        // When the level number is past the end of LevelSpeeds, the last entry becomes the
        // baseline. Otherwise the baseline stays as it was.
        if (level > LevelSpeeds.Length)
        {
            OriginalForwardSpeed = LevelSpeeds[LevelSpeeds.Length - 1];
        }

        CoinForwardSpeed = OriginalForwardSpeed;
        currentForwardSpeed = OriginalForwardSpeed;
        // With CoinRotateSpeed 100 and a baseline of 10 the factor is 10, so at baseline speed the
        // coin spins 100 degrees per second.
        coinRotateSpeedFactor = CoinRotateSpeed / OriginalForwardSpeed;
    }


    public void StopForwardSpeed()
    {
        // Zeroing the rotate factor also stops the graphic spin until ResetForwardSpeed or Reset
        // restores it.
        CoinForwardSpeed = 0;
        currentForwardSpeed = 0;
        coinRotateSpeedFactor = 0;
    }

    public void Reset()
    {
        Body.velocity = Vector3.zero;
        Body.angularVelocity = Vector3.zero;

        // Undoes the free rotation that HitObstacle allows, so the next run starts upright.
        Body.constraints = RigidbodyConstraints.FreezeRotation;
        coinRotateSpeedFactor = CoinRotateSpeed / OriginalForwardSpeed;
        currentRatio = 0;
        targetRatio = 0;
        // Lets StopCoinSound act again in the new run.
        coinFailed = false;

        ToggleTrailRenderer(true);
    }

    public void ResetTransform(Vector3 position)
    {
        transform.position = position;
        transform.rotation = Quaternion.identity;
    }

    public void Activate()
    {
        alive = true;
    }

    void FixedUpdate()
    {
        FixedUpdateStep();
        FadePassedObstacles();
    }

    private void FadePassedObstacles()
    {
        if (!alive)
            return;

        // Cast ray to find leftover visible obstacles
        var ray = new Ray(VisibilityMarker.position, Vector3.back);
        // Only the first collider behind the marker is checked each step.
        if (Physics.Raycast(ray, out var hit))
        {
            var collider = hit.collider;
            // The FadedObstacle marker keeps an obstacle from being faded again on later steps.
            if (collider.CompareTag("Enemy") && collider.GetComponent<FadedObstacle>() == null)
            {
                var renderers = collider.GetComponentsInChildren<Renderer>();
                foreach (var renderer in renderers)
                {
                    Debug.LogFormat("Fading::{0}", renderer.name);
                    collider.gameObject.AddComponent<FadedObstacle>();
                    // Keeps the renderer's own colour but at alpha 0.2 and applies it to a fresh
                    // copy of the fade material.
                    var targetColor = renderer.sharedMaterial.color.SetAlpha(0.2f);
                    var newMat = new Material(FadedObstacleMaterial.shader);
                    newMat.CopyPropertiesFromMaterial(FadedObstacleMaterial);
                    renderer.material = newMat;
                    renderer.material.SetColor("_Color", targetColor);
                }
            }
        }
    }

    /// <summary>
    /// 检测屏幕上是否显示 UI,没有的话 sound 关掉
    /// </summary>
    void Update()
    {

        // Any overlay screen beyond the first skips both the turning sound and the rolling-sound
        // check.
        if (LevelInterfaceManager.Instance.activeScreens.Count > 1)
        {
            return;
        }

        turningSoundTime += Time.deltaTime;
        // 拐弯的声音
        if (transform.rotation.eulerAngles.y > 25 && transform.rotation.eulerAngles.y < 335)
        {
            if (shouldTurn)
            {
                SingletonLoad<SoundManager>.Instance.PlayRandomSound("CoinTurn", 2);
                SingletonLoad<SoundManager>.Instance.SetSourcePitch(0.5f);
                turningSoundTime = 0.0f;
                // The latch lets the turn sound play once per turn. It rearms only when the yaw
                // comes back within 10 degrees of straight.
                shouldTurn = false;
            }
        }
        else
        {
            SingletonLoad<SoundManager>.Instance.SetSourcePitch(1.0f);
        }

        if (transform.rotation.eulerAngles.y > 350 || transform.rotation.eulerAngles.y < 10)
        {
            shouldTurn = true;
        }

        CheckIfAliveOnGround();
    }

    public void CheckIfAliveOnGround()
    {
        if (LevelInterfaceManager.Instance.activeScreens.Count > 1 || !alive)
        {
            return;
        }

        // With the HUD hidden the rolling loop is stopped rather than started.
        if (!LevelInterfaceManager.Instance.LevelHud.activeSelf)
        {
            if (SingletonLoad<SoundManager>.Instance.GetAudioSource().isPlaying)
            {
                SingletonLoad<SoundManager>.Instance.StopSound("CoinRoll");
            }
            return;
        }

        Ray ray = new Ray(transform.position, Vector3.down);
        // The loop restarts only while something lies below the coin and the audio source is idle.
        if (Physics.Raycast(ray, out RaycastHit hit))
        {
            if (alive && !SingletonLoad<SoundManager>.Instance.GetAudioSource().isPlaying)
            {
                SingletonLoad<SoundManager>.Instance.PlayLoopSound("CoinRoll");
            }
        }
    }

    private void FixedUpdateStep()
    {
        if (alive)
        {
            // Without a held, connected joystick the last target is kept, so the coin holds its
            // turn.
            if (InputListener.mouseDown && Joystick.Instance.Connected)
            {
                targetRatio = Joystick.Instance.MoveVecNormal.x;
            }

            // spinning
            currentRatio += (targetRatio - currentRatio) * Mathf.Clamp01(AngleLerp * Time.fixedDeltaTime);

            // A ratio of 0.5 with MaxAngle 90 gives a yaw of 45 degrees.
            transform.rotation = Quaternion.Euler(0, currentRatio * MaxAngle, 0);

            Vector3 velocity = transform.forward * currentForwardSpeed;
            // Horizontal motion comes from speed and heading. The vertical part keeps the physics
            // value so gravity and jumps still act, limited to plus or minus MaxYvel.
            velocity.y = Mathf.Clamp(Body.velocity.y, -MaxYvel, MaxYvel);
            Body.velocity = velocity;

            RotateGraphics();

            // The new speed takes effect on the next physics step.
            currentForwardSpeed = CalculateForwardSpeed();
        }
    }



    public void RotateGraphics()
    {
        currentGraphicAngle += coinRotateSpeedFactor * currentForwardSpeed * Time.fixedDeltaTime;
        // Subtracts 360 once per step, which is enough while the step stays under 360 degrees.
        currentGraphicAngle = currentGraphicAngle > 360 ? currentGraphicAngle - 360 : currentGraphicAngle;
        graphics.localEulerAngles = new Vector3(currentGraphicAngle, 0f, 0f);
    }

    float CalculateForwardSpeed()
    {
        // An active accelerator sets the speed outright.
        if (currentAccelerator != null)
        {
            return currentAccelerator.ForwardSpeed;
        }
        else if (currentForwardSpeed > CoinForwardSpeed)
        {
            // After an accelerator, speed drops by DecelDragFactor of itself each step: 20 becomes
            // 19, then 18.05. It may dip just under CoinForwardSpeed for one step before snapping
            // back.
            return currentForwardSpeed - DecelDragFactor * currentForwardSpeed;
        }
        else
        {
            return CoinForwardSpeed;
        }
    }

    #region Triggers
    /// <summary>
    /// Each handler checks for its own component, so one collider can trigger more than one of
    /// them.
    /// </summary>
    public void OnTriggerEnter(Collider other)
    {
        HandleStartSegment(other);
        HandleEndSegment(other);
        HandleCollectable(other);
        HandleFinishLine(other);
    }

    public event EventHandler Died;
    public event EventHandler ChangedSkin;
    public event EventHandler CoinLanded;
    public event EventHandler Falling;
    public event EventHandler ReachedFinishLine;
    public event EventHandler<ValueArgs<GameObject>> CollidedWithObstacle;
    public event EventHandler<ValueArgs<Segment>> EnteringSegment;
    public event EventHandler<ValueArgs<Segment>> LeavingSegment;

    public void HitObstacle(GameObject entity)
    {
        // Clearing alive below makes later hits do nothing until the coin is made alive again.
        if (alive)
        {
            SingletonLoad<SoundManager>.Instance.StopSound("CoinRoll");
            SingletonLoad<SoundManager>.Instance.PlayRandomSound("HitObstacle", 4);
            CameraController.Instance.StartShakeCamera(1.0f, 2.0f);
            Body.drag = 0f;
            // Zero drag and free rotation let the knock-back force throw and tumble the coin.
            Body.constraints = RigidbodyConstraints.None;

            alive = false;
            // Direction runs from the obstacle toward the coin, so the force knocks the coin back.
            Vector3 reverseDir = (transform.position - entity.transform.position).normalized;
            Body.AddForce(reverseDir * DeathVel);

            // Died is raised by Fall after TimeUntilDeath seconds.
            Invoke("Fall", TimeUntilDeath);
            this.Raise(CollidedWithObstacle, new ValueArgs<GameObject>(entity));
            AchievementsManager.ReportCoinDeath(false);
            SingletonLoad<SoundManager>.Instance.PlayVibration(MoreMountains.NiceVibrations.HapticTypes.Failure);
        }
    }

    public void SetFreeFalling()
    {
        alive = false;
        // Unlike HitObstacle, this raises Died at once and applies no force.
        this.Raise(Died);
        AchievementsManager.ReportCoinDeath(true);
        SendDeltaEvent.LogObstacleInfo(String.Empty);
        this.Raise(Falling);
    }

    public void StopCoinSound()
    {
        // The flag makes this run once per run. Reset clears it.
        if (!coinFailed)
        {
            SingletonLoad<SoundManager>.Instance.StopSound("CoinRoll");
            coinFailed = true;
        }
    }

    public void Fall()
    {
        // Cancels every pending Invoke on this coin, including a queued Fall if Fall is called
        // directly.
        CancelInvoke();
        this.Raise(Died);
    }

    public void Fall2()
    {
        SingletonLoad<SoundManager>.Instance.PlayConflictingSound("FallGround");
    }

    public void RegisterEntered()
    {
        SingletonLoad<SoundManager>.Instance.PlayConflictingSound("LevelFinished");
    }

    public void SetAccelerator(Accelerator accelerator = null)
    {
        currentAccelerator = accelerator;
    }

    public void CheckIfCoinHasLanded(Accelerator accelerator = null)
    {
        if (!coinIsLanded)
        {
            coinIsLanded = true;
            SingletonLoad<SoundManager>.Instance.PlayRandomSound("Land", 3);
            SingletonLoad<SoundManager>.Instance.PlayLoopSound("CoinRoll");
        }
    }

    public void Jump()
    {
        SingletonLoad<SoundManager>.Instance.StopSound("CoinRoll");
        SingletonLoad<SoundManager>.Instance.PlayConflictingSound("Jump");
        coinIsLanded = false;
    }

    private void HandleEndSegment(Collider other)
    {
        var end = other.GetComponent<SegmentEnd>();
        if (end != null)
        {
            var segment = other.GetComponentInParent<Segment>();
            if (segment != null)
            {
                // Disabling the trigger makes each segment marker fire only once.
                other.enabled = false;
                this.Raise(LeavingSegment, new ValueArgs<Segment>(segment));
            }
        }
    }

    private void HandleStartSegment(Collider other)
    {
        var start = other.GetComponent<SegmentStart>();
        if (start != null)
        {
            var segment = other.GetComponentInParent<Segment>();
            if (segment != null)
            {
                other.enabled = false;
                this.Raise(EnteringSegment, new ValueArgs<Segment>(segment));
            }
        }
    }

    private void HandleFinishLine(Collider other)
    {
        var finish = other.GetComponent<FinishLine>();
        if (finish != null)
        {
            // Clearing alive stops steering and speed control, leaving the rigidbody to physics.
            alive = false;
            this.Raise(ReachedFinishLine);
        }
    }

    /// <summary>
    /// Empty default handlers let these be raised without any subscriber.
    /// </summary>
    public event Action<CollectableCoin> CoinCollected = delegate { };
    public event Action<CollectableHongBao> HongbaoCollected = delegate { };

    private void HandleCollectable(Collider other)
    {
        var collectableCoin = other.GetComponent<CollectableCoin>();
        if (collectableCoin != null)
        {
            Debug.Log("碰触到金币了");
            CoinCollected(collectableCoin);
            SingletonLoad<SoundManager>.Instance.PlayVibration(MoreMountains.NiceVibrations.HapticTypes.MediumImpact);
        }

        var collectableHongBao = other.GetComponent<CollectableHongBao>();
        if (collectableHongBao != null)
        {
            Debug.Log("碰触到红包了");

            HongbaoCollected(collectableHongBao);
            // Touching a hongbao halts the coin and turns off the effects audio source.
            StopForwardSpeed();
            if (SingletonLoad<SoundManager>.Instance.sfxSource != null)
                SingletonLoad<SoundManager>.Instance.sfxSource.enabled = false;
            SingletonLoad<SoundManager>.Instance.PlayVibration(MoreMountains.NiceVibrations.HapticTypes.MediumImpact);
        }
    }

    public void ToggleTrailRenderer(bool value)
    {
        TrailRenderer.SetActive(value);
    }

    public void RaiseCoinLanded()
    {
        this.Raise(CoinLanded);
    }

    public Vector3 GetCurrentVelocity()
    {
        return Body.velocity;
    }

    public event Action<bool> Reseting = a => { };

    #endregion

    public int[] LevelNeedSpeeds;
    public int[] CurrentLevels;
    public int[] LevelSpeeds;
}
