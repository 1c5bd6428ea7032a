/*
 * A tail segment trails a followed transform with a delay. Each physics step it records the
 * target's position and rotation, plus the player coin's graphics rotation, into a small ring of
 * states. It eases toward the oldest state and then overwrites that slot. Initialize must run
 * first to cache the mesh, collider and rigidbody used by SetGhost. StopFollowing clears the
 * history, and RestartFollowing resets the pose and resumes as a ghost.
 */
using System.Collections.Generic;
using UnityEngine;


public class CoinTail : MonoBehaviour
{
    /// <summary>
    /// The Lerp factor per step is followSpeed * fixedDeltaTime; with a 0.02 s step that is 0.6,
    /// and any value at or above 1 snaps the tail straight to the stored state.
    /// </summary>
    private float followSpeed = 30;
    /// <summary>
    /// The ring fills to followStatesThreshold + 1 entries (4 here) before the tail moves, which
    /// sets how many steps it lags behind the target.
    /// </summary>
    private int followStatesThreshold = 3;

    private List<CoinTailState> storedStates = new List<CoinTailState>();
    public Transform coinTailBody;

    private Collider collider;
    private Rigidbody body;

    private Color materialColor;

    private bool isFollowing;
    private bool isGhost;
    private Coin playerCoin;
    private Transform coinToFollow;
    private Vector3 distanceFromPlayer;


    private MeshRenderer coinTailMesh;
    private float meshWidth;
    private int statesAssignPoint;

    private void Start()
    {
    }

    public void Initialize()
    {
        coinTailMesh = coinTailBody.GetComponent<MeshRenderer>();
        meshWidth = coinTailMesh.bounds.extents.z;

        materialColor = coinTailMesh.sharedMaterial.color;

        collider = coinTailBody.GetComponent<Collider>();
        body = coinTailBody.GetComponent<Rigidbody>();
    }

    public void SetPosition(Vector3 position)
    {
        transform.position = position;
    }

    public float GetWidth()
    {
        return meshWidth;
    }

    public void SetGhost(bool toggle, float alpha)
    {
        if (toggle)
        {
            isGhost = true;

            body.detectCollisions = false;
            body.useGravity = false;
            collider.enabled = false;
            // Writing sharedMaterial changes the colour for every renderer that shares this
            // material, not just this tail.
            coinTailMesh.sharedMaterial.color = new Color(materialColor.r, materialColor.g, materialColor.b,
                alpha);
        }
        else
        {
            isGhost = false;

            body.detectCollisions = true;
            body.useGravity = true;
            collider.enabled = true;
            coinTailMesh.sharedMaterial.color = new Color(materialColor.r, materialColor.g, materialColor.b,
                alpha);
        }
    }

    private void FixedUpdate()
    {
        if (!isFollowing)
        {
            return;
        }


        // During the fill phase one snapshot is added per step until the ring holds threshold + 1
        // entries.
        if (storedStates.Count <= followStatesThreshold)
            storedStates.Add(new CoinTailState
            {
                position = coinToFollow.position,
                rotation = coinToFollow.rotation,
                rollRotation = playerCoin.graphics.rotation
            });


        if (storedStates.Count > followStatesThreshold)
        {
            // Eases toward the oldest snapshot, which sits in the slot about to be reused, then
            // stores the current state there; with 4 slots the index cycles 0, 1, 2, 3, 0.
            transform.position =
                Vector3.Lerp(transform.position, storedStates[statesAssignPoint].position,
                    followSpeed * Time.fixedDeltaTime);
            transform.rotation = Quaternion.Lerp(transform.rotation, storedStates[statesAssignPoint].rotation,
                followSpeed * Time.fixedDeltaTime);
            coinTailBody.rotation = Quaternion.Lerp(coinTailBody.rotation,
                storedStates[statesAssignPoint].rollRotation,
                followSpeed * Time.fixedDeltaTime);


            storedStates[statesAssignPoint] = new CoinTailState
            {
                position = coinToFollow.position,
                rotation = coinToFollow.rotation,
                rollRotation = playerCoin.graphics.rotation
            };
            statesAssignPoint++;

            if (statesAssignPoint == storedStates.Count)
            {
                statesAssignPoint = 0;
            }
        }

        if (isGhost)
        {
            // While ghosted, the body's local offset is pinned each step at half a unit back along
            // local z.
            coinTailBody.localPosition = Vector3.zero + new Vector3(0.0f, 0.0f, -0.5f);
        }
    }

    public void StartFollowing(Coin coin, Transform coinToFollow)
    {
        // Snapping to the target first stops the tail from easing in from a stale position.
        SetPosition(coinToFollow.position);
        this.coinToFollow = coinToFollow;
        playerCoin = coin;
        isFollowing = true;
    }

    public void StopFollowing()
    {
        // Clearing forces a new fill phase on the next follow, which reads from the first slot.
        storedStates.Clear();
        statesAssignPoint = 0;
        isFollowing = false;
    }

    public void RestartFollowing()
    {
        // Relies on the target kept from StartFollowing, and resumes as an opaque ghost (alpha 1)
        // with physics off.
        transform.rotation = Quaternion.identity;
        SetPosition(coinToFollow.position);
        coinTailBody.rotation = Quaternion.identity;
        coinTailBody.localPosition = Vector3.zero + new Vector3(0.0f, 0.0f, -0.5f);
        SetGhost(true, 1.0f);
        isFollowing = true;
    }
}

/// <summary>
/// One recorded snapshot of the followed target, read back by the tail after a delay.
/// </summary>
public struct CoinTailState
{
    public Vector3 position;
    public Quaternion rotation;
    public Quaternion rollRotation;

    public CoinTailState(Vector3 position, Quaternion rotation, Quaternion rollRotation)
    {
        this.position = position;
        this.rotation = rotation;
        this.rollRotation = rollRotation;
    }
}
