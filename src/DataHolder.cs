using UnityEngine;

/// <summary>
/// Publishes its tuning asset as DataHolder.Data when it wakes.
/// </summary>
public class DataHolder : MonoBehaviour
{
    public static TuningData Data { get; private set; }

    public TuningData data;

    private void Awake()
    {
        Data = data;
    }
}
