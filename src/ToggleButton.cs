using UnityEngine;

/// <summary>
/// An on/off button: Toggle flips isOn and shows the matching state object. Starts on.
/// </summary>
public class ToggleButton : MonoBehaviour
{
    public GameObject onState;
    public GameObject offState;

    public bool isOn = true;

    public void Toggle()
    {
        isOn = !isOn;
        onState.SetActive(isOn);
        offState.SetActive(!isOn);
    }
}
