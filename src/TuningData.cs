/*
 * Tuning asset created from the asset menu: the collectable trigger size, the camera field of view
 * and position, and where the player sits on screen.
 */
using UnityEngine;

/// <summary>
/// Global tuning values, published through DataHolder.Data.
/// </summary>
[CreateAssetMenu(fileName = "TuningData", menuName = "[Coin Rush]/Tuning Data")]
public class TuningData : ScriptableObject
{
    [Tooltip("Edge length of a collectable's trigger box.")]
    public float collectiblesCollisionRadius = 1f;

    [Header("Camera")]
    public float CameraFOV = 60f;
    /// <summary>
    /// With these defaults the camera x, y and z are 0, 5 and -10.
    /// </summary>
    public float CameraXpos;
    public float CameraYpos = 5f;
    public float CameraZpos = -10f;

    [Tooltip("Where the player sits on screen, 0..1 across.")]
    public float playerX = 0.5f;
    [Tooltip("Where the player sits on screen, 0..1 up.")]
    public float playerY = 0.5f;
}
