/*
 * Places a coin spawn slot on a surface and creates its collectable coin. The spawning area calls
 * Initialize to reparent and position the point and fill its data. Start then records the
 * reference sprite's half-size, hides the sprite, and spawns the coin as a child using the shared
 * coin material.
 */
using UnityEngine;

public class SpawnPoint : MonoBehaviour
{
    public GameObject collectableCoinPrefab;
    private CollectableCoin collectableCoin;
    private Vector3 collectableCoinBounds;
    public GameObject refImage;
    [SerializeField]
    private SpawnArea parentSpawnArea;
    [SerializeField]
    private int row;
    [SerializeField]
    private int column;
    public SpawnPointData spawnPointData;

    void Awake()
    {
    }

    // Start is called before the first frame update
    void Start()
    {
        collectableCoinBounds = refImage.GetComponent<SpriteRenderer>().bounds.extents;
        refImage.SetActive(false);
        collectableCoin = Utils.SpawnObject(collectableCoinPrefab, transform, false).GetComponent<CollectableCoin>();
        collectableCoin.Initialize(transform.position, Coin.Instance.MaterialAndMeshHolder.GetComponent<MeshRenderer>().material, this);
    }

    public void Initialize(Vector3 position, RaycastHit hit, SpawnArea parentSpawnArea, int row, int column)
    {
        // The rotation read before reparenting is applied as the local rotation under the new
        // parent.
        var worldRotation = transform.rotation;
        // Helper-floor areas attach points to the area's own parent instead of the object the ray
        // hit.
        if (parentSpawnArea.isHelperFloor)
        {
            transform.SetParent(parentSpawnArea.transform.parent);
        }
        else
        {
            transform.SetParent(hit.transform);
        }
        transform.localRotation = worldRotation;
        // Keeps the given x and z but lifts the point 0.8 units above the hit surface.
        transform.position = new Vector3(position.x, hit.point.y + 0.8f, position.z);
        this.parentSpawnArea = parentSpawnArea;
        this.row = row;
        this.column = column;
        spawnPointData.Init(transform.position, new Vector2(row, column), parentSpawnArea);
    }

    /// <summary>
    /// Uses the reference sprite's half-size, kept from before Start hid it, as a hidden renderer
    /// has empty bounds.
    /// </summary>
    public Vector3 GetCollectableCoinBounds()
    {
        return refImage.activeSelf ? refImage.GetComponent<SpriteRenderer>().bounds.extents : collectableCoinBounds;
    }

    public Vector2 GetGridPos()
    {
        return new Vector2(row, column);
    }

    public SpawnPointData GetSpawnPointData()
    {
        return spawnPointData;
    }

    public void RemoveFromSpawnArea() 
    {
        // Does nothing for a point that was never given a parent area.
        if (parentSpawnArea != null)
        {
            parentSpawnArea.RemoveSpawnPoint(this);
        }
    }
}
