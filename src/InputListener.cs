using System;
using UnityEngine;

/// <summary>
/// The primary pointer, read from UnityEngine.Input. Joystick.Update polls it once per frame.
/// </summary>
public static class InputListener
{
    /// <summary>
    /// True from a press until its release. Joystick.Connect clears it, so a press held from
    /// before connecting does not steer.
    /// </summary>
    public static bool mouseDown;

    /// <summary>
    /// Raised with the pointer's screen position when a press begins.
    /// </summary>
    public static event Action<Vector3> TouchScreen = delegate { };

    public static void Poll()
    {
        if (Input.GetMouseButtonDown(0))
        {
            mouseDown = true;
            TouchScreen(Input.mousePosition);
        }
        else if (Input.GetMouseButtonUp(0) || !Input.GetMouseButton(0))
        {
            mouseDown = false;
        }
    }
}
