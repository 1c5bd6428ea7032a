/*
 * A second collectable kind with the same pickup behaviour. Initialize sizes the trigger box,
 * places the body and starts the spin. A Player-tagged trigger entry then tweens the object onto
 * that collider over 0.1 s before destroying it.
 */
using UnityEngine;

public class CollectableHongBao : MonoBehaviour
{
    public GameObject collectableCoinBody;
    public bool isCollected;
    private BoxCollider collectableCoinCollider;
    private MeshRenderer collectableCoinMesh;

    private bool isRotating;
    private int rotationsPerMinute = 10;
    private Vector3 position;
    private SpawnPointHongBao spawnPoint;

    public void Initialize(Vector3 position, Material material, SpawnPointHongBao spawnPoint)
    {
        collectableCoinMesh = collectableCoinBody.GetComponent<MeshRenderer>();
        collectableCoinCollider = GetComponent<BoxCollider>();
        // Each side of the cube trigger equals the configured collision radius.
        collectableCoinCollider.size = new Vector3(DataHolder.Data.collectiblesCollisionRadius,
            DataHolder.Data.collectiblesCollisionRadius, DataHolder.Data.collectiblesCollisionRadius);

        this.position = position;
        this.spawnPoint = spawnPoint;

        collectableCoinBody.transform.position = position;

        StartRotation();
    }

    private void OnTriggerEnter(Collider other)
    {
        // These logs fire on every trigger entry, before the tag check, and again inside the
        // Player branch and in the tween callback.
        Debug.Log("红包触发  11");
        Debug.Log("other name:" + other.name);
        if (other.CompareTag("Player"))
        {
            Debug.Log("红包触发  22");
            LeanTween.move(gameObject, other.transform.position, 0.1f).setOnComplete(() =>
            {
                Debug.Log("红包触发  33");
                Destroy(gameObject);
            });
        }
    }

    private void StartRotation()
    {
        isRotating = true;
    }


    private void Update()
    {
        if (isRotating)
        {
            // Spins at 6 * 10 = 60 degrees per second about the local y axis.
            transform.Rotate(0f, 6f * rotationsPerMinute * Time.deltaTime, 0f);
        }
    }
}
