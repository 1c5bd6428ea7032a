using UnityEngine;

/// <summary>
/// Holds no logic beyond what SingletonCreate provides.
/// </summary>
public class TestHaha : SingletonCreate<TestHaha>
{

    // Start is called before the first frame update
    private void Start()
    {
    }

    // Update is called once per frame
    private void Update()
    {
    }
}
