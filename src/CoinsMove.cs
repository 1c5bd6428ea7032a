/*
 * Each time the object is enabled, it waits the configured seconds, then slides its local position
 * toward rewardCoinPosition's local position at 1000 units per second, stopping once they match.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CoinsMove : MonoBehaviour
{
    public Transform rewardCoinPosition;

    public float timers;

    bool canMove;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    private void OnEnable()
    {
        // Resetting here makes every re-enable wait the full delay again.
        canMove = false;
        StartCoroutine(MoveTo());
    }

    // Update is called once per frame
    void Update()
    {
        if(canMove)
        {
            transform.localPosition = Vector3.MoveTowards(transform.localPosition, rewardCoinPosition.localPosition, (1000) * Time.deltaTime);
        }
        // MoveTowards lands exactly on the target, so this equality ends the movement.
        if (transform.localPosition == rewardCoinPosition.localPosition)
        {
            canMove = false;
        }
    }


    IEnumerator MoveTo()
    {
        yield return new WaitForSeconds(timers);

        canMove = true;
    }
}
