/*
 * Forwards Unity's 2D and 3D collision and trigger callbacks to static events, so listeners can
 * react without holding a reference to the reporter. Each event passes the reporting object first
 * and the other side second. The 2D class sends the other GameObject, while the 3D class sends the
 * raw Collision or Collider.
 */
using System;
using UnityEngine;

public class ColliderTriggerReporter2D : MonoBehaviour
{
    /// <summary>
    /// Starting each event with an empty delegate means raising it with no subscribers doesn't
    /// throw. Because the events are static, one subscription hears every instance in the scene.
    /// </summary>
    public static event Action<GameObject, GameObject> CollisionEnterEvent = delegate { };
    public static event Action<GameObject, GameObject> CollisionExitEvent = delegate { };
    public static event Action<GameObject, GameObject> TriggerEnterEvent = delegate { };
    public static event Action<GameObject, GameObject> TriggerExitEvent = delegate { };
    public static event Action<GameObject, GameObject> TriggerStayEvent = delegate { };

    private void OnCollisionEnter2D(Collision2D col)
    {
        // col.collider is the other object's collider in the contact, so its GameObject is the
        // partner.
        CollisionEnterEvent(gameObject, col.collider.gameObject);
    }

    private void OnCollisionExit2D(Collision2D col)
    {
        CollisionExitEvent(gameObject, col.collider.gameObject);
    }

    private void OnTriggerExit2D(Collider2D col)
    {
        TriggerExitEvent(gameObject, col.gameObject);
    }

    private void OnTriggerEnter2D(Collider2D col)
    {
        TriggerEnterEvent(gameObject, col.gameObject);
    }

    private void OnTriggerStay2D(Collider2D col)
    {
        TriggerStayEvent(gameObject, col.gameObject);
    }
}

public class ColliderTriggerReporter3D : MonoBehaviour
{
    public static event Action<GameObject, Collision> CollisionEnterEvent = delegate { };
    public static event Action<GameObject, Collision> CollisionExitEvent = delegate { };
    public static event Action<GameObject, Collider> TriggerEnterEvent = delegate { };
    public static event Action<GameObject, Collider> TriggerExitEvent = delegate { };
    public static event Action<GameObject, Collider> TriggerStayEvent = delegate { };

    private void OnCollisionEnter(Collision col)
    {
        CollisionEnterEvent(gameObject, col);
    }

    private void OnCollisionExit(Collision col)
    {
        CollisionExitEvent(gameObject, col);
    }

    private void OnTriggerExit(Collider col)
    {
        TriggerExitEvent(gameObject, col);
    }

    private void OnTriggerEnter(Collider col)
    {
        TriggerEnterEvent(gameObject, col);
    }

    private void OnTriggerStay(Collider col)
    {
        TriggerStayEvent(gameObject, col);
    }
}
