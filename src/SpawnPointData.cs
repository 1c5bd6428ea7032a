/*
 * Serializable record of one saved spawn cell: world position, row and column in gridPosition, and
 * owning area, filled through Init or copied field by field from another record.
 */
using UnityEngine;

[System.Serializable]
[ExecuteInEditMode]
public class SpawnPointData
{
    public Vector3 position;
    public SpawnArea parentSpawnArea;
    public Vector2 gridPosition;

    public  SpawnPointData(SpawnPointData data)
    {
        position = data.position;
        gridPosition = data.gridPosition;
        parentSpawnArea = data.parentSpawnArea;
    }

    public void Init(Vector3 pos, Vector2 gridPos, SpawnArea spawnArea)
    {
        this.position = pos;
        this.gridPosition = gridPos;
        this.parentSpawnArea = spawnArea;
    }
}
