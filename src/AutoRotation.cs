using UnityEngine;

/// <summary>
/// Component with no fields; it spins its RectTransform every frame it is enabled.
/// </summary>
public class AutoRotation : MonoBehaviour
{
    
// Start is called before the first frame update
void Start()
{

}

    // Update is called once per frame
    void Update()
    {
        // (0, 0, 10) times 10 gives 100 degrees per second about Z, whatever the frame rate.
        this.GetComponent<RectTransform>().Rotate(new Vector3(0, 0, 10) * 10 * Time.deltaTime);
    }
}
