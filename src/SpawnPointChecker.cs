/*
 * Tells the owning spawn area to forget and destroy its point whenever this component is disabled.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SpawnPointChecker : MonoBehaviour
{

    public SpawnArea parentSpawnArea;
    public SpawnPoint spawnPoint;

    private void OnDisable()
    {
        parentSpawnArea.RemoveSpawnPoint(spawnPoint);
    }
}
