using UnityEngine;

/// <summary>
/// An obstacle tagged "Enemy" that follows the track. A hit knocks it away from what it hit.
/// </summary>
public class Follower : MonoBehaviour
{
    public float KnockBack = 2000f;

    public void HitObstacle(GameObject other)
    {
        Rigidbody body = GetComponent<Rigidbody>();
        body.constraints = RigidbodyConstraints.None;
        body.AddForce((transform.position - other.transform.position).normalized * KnockBack);
    }
}
