using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AutoRotationInTime : MonoBehaviour
{
    bool canRun;
    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(AutoRatations());
    }

    IEnumerator AutoRatations()
    {
        // Repeats every six seconds: three seconds still, then three seconds spinning, until the
        // component is stopped.
        while (true)
        {
            this.canRun = false;
            yield return new WaitForSeconds(3);
            this.canRun = true;
            yield return new WaitForSeconds(3);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (canRun)
        {
            // 60 times 10 gives 600 degrees per second.
            this.GetComponent<RectTransform>().Rotate(new Vector3(0, 0, 60) * 10 * Time.deltaTime);
        }
    }
}
