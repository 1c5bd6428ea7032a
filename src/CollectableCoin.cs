/*
 * A pickup coin spins about its y axis once it is initialized with a position, material and spawn
 * point. When a Player-tagged collider enters its trigger, it tweens onto that collider over 0.1 s
 * and then destroys itself.
 */
using UnityEngine;

public class CollectableCoin : MonoBehaviour
{
    public GameObject collectableCoinBody;
    public bool isCollected;
    private BoxCollider collectableCoinCollider;
    private MeshRenderer collectableCoinMesh;

    private bool isRotating;
    private int rotationsPerMinute = 10;
    private Vector3 position;
    private SpawnPoint spawnPoint;

    public void Initialize(Vector3 position, Material material, SpawnPoint spawnPoint)
    {
        collectableCoinMesh = collectableCoinBody.GetComponent<MeshRenderer>();
        collectableCoinMesh.material = material;
        collectableCoinCollider = GetComponent<BoxCollider>();
        // The configured collision radius is used as the full side length of the trigger box on
        // all three axes.
        collectableCoinCollider.size = new Vector3(DataHolder.Data.collectiblesCollisionRadius,
            DataHolder.Data.collectiblesCollisionRadius, DataHolder.Data.collectiblesCollisionRadius);

        this.position = position;
        this.spawnPoint = spawnPoint;

        collectableCoinBody.transform.position = position;

        StartRotation();
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player") && !isCollected)
        {
            LeanTween.move(gameObject, other.transform.position, 0.1f).setOnComplete(() => { Destroy(gameObject); });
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
            // Six degrees per second equals one revolution per minute, so 10 gives 60 degrees per
            // second.
            transform.Rotate(0f, 6f * rotationsPerMinute * Time.deltaTime, 0f);
        }
    }
}
