/*
 * Records which cells of a rows-by-columns grid hold coin spawn points and stores that table, with
 * the points' data, in serialized fields. It then picks at most one random marked cell per row as
 * the spawn list. GenerateSpawnTable must run before GetSpawnList, which reads only that stored
 * state.
 */
using System.Collections.Generic;
using UnityEngine;


[ExecuteInEditMode]
public class CoinSpawnManager : MonoBehaviour
{
    [SerializeField] private List<SpawnPointData> allSpawnPoints;

    [SerializeField] private List<bool> spawnTable;
    [SerializeField] private int rows;
    [SerializeField] private int columns;

    [SerializeField] private bool randomizeFromWholeArea;


    public void GenerateSpawnTable(List<List<SpawnPoint>> spawnPoints, int rows, int columns)
    {
        spawnTable.Clear();
        allSpawnPoints.Clear();

        this.rows = rows;
        this.columns = columns;

        // fill with false at the size of grid
        for (int i = 0; i < rows * columns; i++)
        {
            spawnTable.Add(false);
        }

        // mark grid positions that hold a spawn point as true
        for (int i = 0; i < spawnPoints.Count; i++)
        for (var j = 0; j < spawnPoints[i].Count; j++)
        {
            allSpawnPoints.Add(spawnPoints[i][j].GetSpawnPointData());

            // Row-major index where grid x is the row and y the column, so with 4 columns the
            // position (2, 1) lands at 1 + 2 * 4 = 9.
            var spawnPointIndex = spawnPoints[i][j].GetGridPos().y + spawnPoints[i][j].GetGridPos().x * columns;
            spawnTable[(int) spawnPointIndex] = true;
        }
    }

    public List<SpawnPointData> GetAllSpawnPoints()
    {
        return allSpawnPoints;
    }

    public List<SpawnPointData> GetSpawnList()
    {
        var spawnList = new List<SpawnPointData>();

        // create 2D Array
        var markedColumns = new List<List<int>>();

        var rowIndex = 0;
        // Holds one list per row of the marked column indices in that row; rows + 1 lists are
        // made, so the last one stays empty.
        for (var i = 0; i <= rows; i++) markedColumns.Add(new List<int>());

        for (var i = 0; i < spawnTable.Count; i++)
        {
            rowIndex = i / columns;

            if (spawnTable[i])
            {
                markedColumns[rowIndex].Add(i - rowIndex * columns);
            }
        }

        var chosenCells = new List<Vector2>();

        for (var i = 0; i < markedColumns.Count; i++)
        {
            var randomIndex = Random.Range(0, markedColumns[i].Count);
            // A row with no marked cell adds nothing, so the result can have fewer entries than
            // there are rows.
            if (markedColumns[i].Count > 0)
                chosenCells.Add(new Vector2(i, markedColumns[i][randomIndex]));
        }

        for (var i = 0; i < chosenCells.Count; i++)
        for (var j = 0; j < allSpawnPoints.Count; j++)
            if (allSpawnPoints[j].gridPosition == chosenCells[i])
            {
                spawnList.Add(allSpawnPoints[j]);
                break;
            }


        return spawnList;
    }
}
