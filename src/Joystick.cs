using UnityEngine;

/// <summary>
/// Horizontal drag steering. While connected and pressed, MoveVecNormal.x is the pointer's
/// horizontal offset from the drag anchor divided by Radius, clamped to [-1, 1]. Releasing keeps
/// the last value, so the coin keeps its heading.
/// </summary>
public class Joystick : MonoBehaviour
{
    public static Joystick Instance { get; private set; }

    /// <summary>
    /// Drag distance in screen pixels for a full turn.
    /// </summary>
    public float Radius = 100f;

    public bool Connected { get; private set; }

    public Vector2 MoveVecNormal { get; private set; }

    private float anchorX;

    private void Awake()
    {
        Instance = this;
    }

    private void OnEnable()
    {
        InputListener.TouchScreen += InputListener_TouchScreen;
    }

    private void OnDisable()
    {
        InputListener.TouchScreen -= InputListener_TouchScreen;
    }

    private void Update()
    {
        InputListener.Poll();
        if (!Connected || !InputListener.mouseDown)
            return;

        float pointerX = Input.mousePosition.x;
        // Dragging past the radius pulls the anchor along, so turning back answers at once.
        anchorX = Mathf.Clamp(anchorX, pointerX - Radius, pointerX + Radius);
        MoveVecNormal = new Vector2((pointerX - anchorX) / Radius, 0f);
    }

    public Joystick Connect()
    {
        Connected = true;
        InputListener.mouseDown = false;
        return this;
    }

    /// <summary>
    /// Re-anchors the drag at screenPos, keeping the heading reached so far.
    /// </summary>
    public void InputListener_TouchScreen(Vector3 screenPos)
    {
        anchorX = screenPos.x - MoveVecNormal.x * Radius;
    }

    public void Disconnect()
    {
        Connected = false;
        MoveVecNormal = Vector2.zero;
    }
}
