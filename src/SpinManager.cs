using UnityEngine;

/// <summary>
/// Holds no logic; it only exists as a component.
/// </summary>
public class SpinManager : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
