/*
 * Animates an object through position, rotation and scale offsets once the follow target comes
 * within range along z. Awake records the enabled state of each child collider. Each OnEnable
 * calls Reset, which randomizes a base pose around the transform captured on first use and places
 * the object at the curve's start ratio. FixedUpdate then waits until the object is close enough
 * ahead of the target, starts the shared Timer and drives SetPosition from the curve each step. A
 * non-repeating run ends when the timer reports completion.
 */
using System.Collections.Generic;
using UnityEngine;

public class Mover : MonoBehaviour
{
    bool initialized;

    Vector3 startPos;
    Vector3 startRot;
    Vector3 startScale;

    /// <summary>
    /// Base pose re-rolled by every Reset; SetPosition adds the lerped Move, Rotation and Scale
    /// offsets on top of these.
    /// </summary>
    Vector3 currentStartPos;
    Vector3 currentStartRot;
    Vector3 currentStartScale;
    float currentActivationDistance;

    bool active;
    bool complete;

    public Vector3 RotMod;
    public Vector3 PosMod;
    public Vector3 ScaleMod;

    public Vector3 MoveStartPos;
    public Vector3 MoveEndPos;

    public Vector3 StartRotation;
    public Vector3 EndRotation;

    public Vector3 StartScale;
    public Vector3 EndScale;

    public float ActivationDistance = 6;
    public float ActivationDistMod;

    public AnimationCurve Curve;

    public bool moving;
    public bool Repeat;
    public float MoveDuration;
    public float MoveDurationMod;
    public bool Reverse;
    Timer timer;

    public float DudChance;
    public bool IsDud;

    public float StartRatio;
    public float StartRatioMod;

    public bool DisableColliderOnActivation;

    public List<ColliderState> ColliderStates { get; private set; }

    float currentStartRatio;

    /// <summary>
    /// Awake runs before OnEnable, so ColliderStates is filled before Reset restores the collider
    /// flags.
    /// </summary>
    public void Awake()
    {
        ColliderStates = GenerateColliderStates();
    }

    void OnEnable()
    {
        Reset();
    }

    private void FixedUpdate()
    {
        UpdateFixedStep();
    }

    void Init()
    {
        initialized = true;

        startPos = transform.localPosition;
        startRot = transform.localEulerAngles;
        startScale = transform.localScale;

        // The initialized guard means only one Timer component is added, however many times the
        // object is re-enabled.
        timer = gameObject.AddComponent<Timer>();
        timer.TimerComplete += Timer_TimerComplete;
    }

    void Timer_TimerComplete()
    {
        // Only a non-repeating run finishes, and it snaps straight to ratio 1 without the curve;
        // Reverse still mirrors that to 0 inside SetPosition.
        if (active && !Repeat)
        {
            complete = true;
            active = false;
            SetPosition(1.0f);
        }
    }

    public void Activate()
    {
        active = true;
        // Duration is randomized within plus or minus MoveDurationMod, e.g. 2 with a mod of 0.5
        // gives between 1.5 and 2.5, and the timer starts from the same ratio Reset used for the
        // initial pose.
        timer.Reset(MoveDuration + Random.Range(-MoveDurationMod, MoveDurationMod), currentStartRatio, Repeat);
        AttemptDisableCollider();
    }

    void UpdateFixedStep()
    {
        if (!initialized)
            return;

        if (active)
        {
            SetPosition(Curve.Evaluate(timer.Ratio()));
        }
        else if (!complete)
        {
            // Example: distance 6, object z 20, target z 15 gives 5, which is below 6, so it
            // activates. Duds never activate, and a completed mover stays where it stopped.
            if (transform.position.z - Coin.Instance.FollowTarget.position.z < currentActivationDistance && !IsDud)
                Activate();
        }
    }

    public void Reset()
    {
        // Dud status is re-rolled on every reset; a DudChance of 0 never yields a dud.
        IsDud = Random.value < DudChance;

        // The rest pose is captured on the first call only, so later resets randomize around the
        // original pose, not the animated one.
        if (!initialized)
            Init();

        currentStartPos = startPos + new Vector3(Utils.RandomMod(PosMod.x), Utils.RandomMod(PosMod.y), Utils.RandomMod(PosMod.z));
        currentStartRot = startRot + new Vector3(Utils.RandomMod(RotMod.x), Utils.RandomMod(RotMod.y), Utils.RandomMod(RotMod.z));
        currentStartScale = startScale + new Vector3(Utils.RandomMod(ScaleMod.x), Utils.RandomMod(ScaleMod.y), Utils.RandomMod(ScaleMod.z));
        currentActivationDistance = ActivationDistance + Utils.RandomMod(ActivationDistMod);

        active = false;
        complete = false;

        currentStartRatio = StartRatio + Utils.RandomMod(StartRatioMod);

        SetPosition(Curve.Evaluate(currentStartRatio));

        foreach (var c in ColliderStates)
        {
            c.Target.enabled = c.InitialEnabled;
        }
    }

    void SetPosition(float ratio)
    {
        // Mirrors the ratio, e.g. 0.25 becomes 0.75, so the move plays from end to start.
        if (Reverse)
            ratio = 1.0f - ratio;

        transform.localPosition = currentStartPos + Vector3.Lerp(MoveStartPos, MoveEndPos, ratio);
        transform.localRotation = Quaternion.Euler(currentStartRot + Vector3.Lerp(StartRotation, EndRotation, ratio));
        transform.localScale = currentStartScale + Vector3.Lerp(StartScale, EndScale, ratio);
    }

    void AttemptDisableCollider()
    {
        // Colliders turned off here are only switched back on by the next Reset.
        if (DisableColliderOnActivation)
        {
            foreach (var c in ColliderStates)
            {
                c.Target.enabled = false;
            }
        }
    }

    List<ColliderState> GenerateColliderStates()
    {
        var colliderStates = new List<ColliderState>();
        // Includes colliders on this object as well as its children; inactive children are skipped
        // by default.
        var colliders = GetComponentsInChildren<Collider>();

        foreach (var c in colliders)
        {
            colliderStates.Add(new ColliderState(c, c.enabled));
        }

        return colliderStates;
    }

    /// <summary>
    /// Pairs a collider with the enabled flag it had in Awake, which Reset restores.
    /// </summary>
    public class ColliderState
    {
        public Collider Target;
        public bool InitialEnabled;

        public ColliderState(Collider target, bool enabled)
        {
            Target = target;
            InitialEnabled = enabled;
        }
    }
}
