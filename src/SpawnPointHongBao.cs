/*
 * A spawn point variant that spawns a CollectableHongBao from the inherited prefab field and hides
 * the reference sprite without recording its extents.
 */
using UnityEngine;

public class SpawnPointHongBao : SpawnPoint
{
    private CollectableHongBao collectableHongBao;

    void Awake()
    {
    }

    // Start is called before the first frame update
    void Start()
    {
        refImage.SetActive(false);
        collectableHongBao = Utils.SpawnObject(collectableCoinPrefab, transform, false).GetComponent<CollectableHongBao>();
        collectableHongBao.Initialize(transform.position, Coin.Instance.MaterialAndMeshHolder.GetComponent<MeshRenderer>().material, this);
    }
}
