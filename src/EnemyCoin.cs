using UnityEngine;

/// <summary>
/// An enemy coin; its child collider is tagged "Enemy". A hit knocks it away from what it hit.
/// </summary>
public class EnemyCoin : MonoBehaviour
{
    public float KnockBack = 2000f;

    public void HitObstacle(GameObject other)
    {
        Rigidbody body = GetComponent<Rigidbody>();
        body.constraints = RigidbodyConstraints.None;
        body.AddForce((transform.position - other.transform.position).normalized * KnockBack);
    }
}
