/*
 * Lays out a grid of coin spawn points over the renderer bounds of its object, and at run time
 * places coins on saved grid cells. In edit mode, Start and Update rebuild the grid through
 * ClearSpawnPoints, GetAreaBounds, CalculateStartSpawnPos and PlaceSpawnPointsEditor. That rebuild
 * keeps only cells whose downward ray hits a collider not tagged Enemy. SaveSpawnConfig hands
 * those points to CoinSpawnManager and locks the area, and once locked, SpawnPoints runs the same
 * first steps and then picks random saved cells. Bounds, start position and row and column counts
 * are shared fields, so each step must run after the one before it.
 */
using System.Collections.Generic;
using UnityEngine;
using CoinRush.Components;
using System;
[ExecuteInEditMode]
public class SpawnArea : MonoBehaviour
{
    /// <summary>
    /// When true, Start and Update stop rebuilding the editor grid, and SpawnPoints is allowed to
    /// place coins from the saved table.
    /// </summary>
    public bool lockSpawning = false;
    public GameObject spawnPoint;
    /// <summary>
    /// If set, the first coin placed by SpawnFixedNumberOfCoins uses this prefab instead of
    /// spawnPoint, but only when more than one coin is requested.
    /// </summary>
    public GameObject spawnPoint_HongBao;
    /// <summary>
    /// Grid size used only when automaticSpacing is off; otherwise the counts come from the area
    /// size.
    /// </summary>
    public int spawnRows, spawnColumns;
    /// <summary>
    /// With automaticSpacing on, ignoreDistance makes both spacings equal the coin's bounds width
    /// instead of distanceX and distanceZ.
    /// </summary>
    public bool automaticSpacing, ignoreDistance;
    public bool isHelperFloor;
    public int coinsToSpawn;
    private GameObject collectableCoinPrefab;

    /// <summary>
    /// Spacing between cells in world units, used unless automaticSpacing and ignoreDistance are
    /// both on.
    /// </summary>
    public float distanceX = 1, distanceZ = 1;

    /// <summary>
    /// areaBounds holds the half extents of the renderer bounds; spawnStartPos is the world
    /// position of row 0, column 0.
    /// </summary>
    private Vector3 areaBounds, spawnStartPos, getPos = Vector3.zero;
    /// <summary>
    /// The Fit counts come from the area size; totalRows and totalColumns are the counts actually
    /// used, chosen by CalculateDistances.
    /// </summary>
    private int totalRowsFit, totalColumnsFit, totalColumns, totalRows;
    private Vector3 spawnBounds;
    private CoinSpawnManager coinSpawnManager;

    /// <summary>
    /// Only read and written through GetWeight and SetWeight here.
    /// </summary>
    public float weight;

    /// <summary>
    /// Raised from Start only when RunManager.Instance exists; the empty delegate lets it be
    /// invoked with no subscribers.
    /// </summary>
    public static event Action<SpawnArea> AnnounceSpawnArea = delegate { };

    /// <summary>
    /// Outer index is the row (grid x); each inner list holds only the points created in that row,
    /// so an inner index is not a column once cells are skipped.
    /// </summary>
    List<List<SpawnPoint>> allSpawnPoints = new List<List<SpawnPoint>>();

    private void GetAreaBounds()
    {
        // Extents are half sizes, so CalculateStartSpawnPos doubles them to get the full width and
        // depth.
        areaBounds = GetComponent<Renderer>().bounds.extents;
    }

    public float GetWeight()
    {
        return weight;
    }

    public void SetWeight(float newWeight)
    {
        weight = newWeight;
    }

    public void SetSpawnAmount(int spawnAmount)
    {
        coinsToSpawn = spawnAmount;
    }

    private void Start()
    {
        // Only when RunManager.Instance is set does a helper floor get an enabled BoxCollider,
        // added if missing, and does the area announce itself.
        if (RunManager.Instance != null)
        {
            if (isHelperFloor)
            {
                BoxCollider colliderComponent = GetComponent<BoxCollider>();
                if (colliderComponent == null)
                {
                    colliderComponent = gameObject.AddComponent<BoxCollider>();
                }
                colliderComponent.enabled = true;
            }

            AnnounceSpawnArea(this);
        }

        // PlaceSpawnPoints, SaveSpawnConfig and EnableForEditing all use this, so they must not
        // run before Start.
        coinSpawnManager = GetComponent<CoinSpawnManager>();

        if (!lockSpawning)
        {
            SpawnPointsEditor();
            // Clearing the flag stops Update from rebuilding the same grid again on the next
            // frame.
            transform.hasChanged = false;
        }
    }

    #region Spawning
    void PlaceSpawnPoints()
    {
        float distanceX, distanceZ;
        CalculateDistances(out distanceX, out distanceZ);

        List<SpawnPointData> spawnList = coinSpawnManager.GetSpawnList();

        if (coinsToSpawn != 0)
        {
            SpawnFixedNumberOfCoins(spawnList, distanceX, distanceZ, coinsToSpawn);
        }

        // Coins are parented to transform.parent, so deactivating the area leaves them active.
        gameObject.SetActive(false);
    }

    void SpawnFixedNumberOfCoins(List<SpawnPointData> spawnList, float _distanceX, float _distanceZ, int coinsToSpawn)
    {
        Debug.Log($"生成金币数量:{coinsToSpawn}");
        // Stays 0 for a request of one coin, so the red envelope branch below is never taken then.
        int tempTotalSpawn = 0;

        // The request is capped at the number of saved cells. For example, 15 coins with 10 cells
        // gives 10. Each placed coin removes its cell from the list, and so does each cell found
        // under an enemy.
        if (coinsToSpawn > spawnList.Count - 1)
        {
            coinsToSpawn = spawnList.Count;
        }

        // For example, a request of 5 sets tempTotalSpawn to 5, so the first cell not under an
        // enemy gets spawnPoint_HongBao and the next four get spawnPoint.
        if (coinsToSpawn > 1)
        {
            tempTotalSpawn = coinsToSpawn;
        }
        while (coinsToSpawn > 0 && spawnList.Count > 0)
        {
            // gridPosition.y is the column (X) and gridPosition.x the row (Z); with distanceX 1,
            // cell (2,3) lands at spawnStartPos.x + 3 and spawnStartPos.z + 2 * distanceZ.
            int randomIndex = UnityEngine.Random.Range(0, spawnList.Count);
            Vector3 tempPos = new Vector3(spawnList[randomIndex].gridPosition.y * _distanceX + spawnStartPos.x,
                                spawnStartPos.y + 3f, //3f is to give it a height to raycast from
                                spawnList[randomIndex].gridPosition.x * _distanceZ + spawnStartPos.z);

            RaycastHit floorHit = CheckForFloor(tempPos);

            // 不要生成在敌人的身上
            if (!floorHit.collider.CompareTag("Enemy"))
            {
                // Still equal to the start count means nothing has been placed yet, even if enemy
                // cells were already skipped.
                if (coinsToSpawn == tempTotalSpawn)
                {
                    if (spawnPoint_HongBao != null)
                    {
                        Debug.Log($"生成红包,{coinsToSpawn}");
                        GameObject hongbaoobject = Utils.SpawnObject(spawnPoint_HongBao, transform.parent, true);
                        hongbaoobject.GetComponent<SpawnPoint>().Initialize(tempPos, floorHit, this,
                            (int)spawnList[randomIndex].gridPosition.x, (int)spawnList[randomIndex].gridPosition.y);
                                     
                        spawnList.RemoveAt(randomIndex);
                        coinsToSpawn--;
                    }
                    else
                    {
                        Debug.Log($"生成金币,11:{coinsToSpawn}");
                        GameObject coinobject = Utils.SpawnObject(spawnPoint, transform.parent, true);
                        coinobject.GetComponent<SpawnPoint>().Initialize(tempPos, floorHit, this,
                            (int)spawnList[randomIndex].gridPosition.x, (int)spawnList[randomIndex].gridPosition.y);

                        spawnList.RemoveAt(randomIndex);
                        coinsToSpawn--;
                    }
                }
                else
                {
                    Debug.Log($"生成金币,22:{coinsToSpawn}");
                    GameObject coinobject = Utils.SpawnObject(spawnPoint, transform.parent, true);
                    coinobject.GetComponent<SpawnPoint>().Initialize(tempPos, floorHit, this, 
                        (int)spawnList[randomIndex].gridPosition.x, (int)spawnList[randomIndex].gridPosition.y);
                    spawnList.RemoveAt(randomIndex);
                    coinsToSpawn--;

                }
            }
            else
            {
                // The enemy cell is dropped without using up the count, so the loop ends after
                // coinsToSpawn placements or when the list runs out.
                spawnList.RemoveAt(randomIndex);
            }
        }
    }
    /// <summary>
    /// Places a coin on every listed cell that is not under an Enemy, without removing cells or
    /// tracking the coins.
    /// </summary>
    void SpawnAllPossibleCoins(List<SpawnPointData> spawnList, float _distanceX, float _distanceZ)
    {
        for (int i = 0; i < spawnList.Count; i++)
        {
            Vector3 tempPos = new Vector3(spawnList[i].gridPosition.y * _distanceX + spawnStartPos.x,
                                spawnStartPos.y + 3f, //3f is to give it a height to raycast from
                                spawnList[i].gridPosition.x * _distanceZ + spawnStartPos.z);

            RaycastHit floorHit = CheckForFloor(tempPos);

            if (!floorHit.collider.CompareTag("Enemy"))
            {
                GameObject coinobject = Utils.SpawnObject(spawnPoint, transform.parent, true);
                coinobject.GetComponent<SpawnPoint>().Initialize(tempPos, floorHit, this,
                    (int)spawnList[i].gridPosition.x, (int)spawnList[i].gridPosition.y);
            }
        }
    }

    /// <summary>
    /// Rebuilds the editable grid from saved cells, filing each point under its row so
    /// RemoveSpawnPoint and SaveSpawnConfig work on it as on a fresh grid; each gridPosition.x must
    /// be below totalRows.
    /// </summary>
    void SpawnAllPossibleCoinsForReediting(List<SpawnPointData> spawnList, float _distanceX, float _distanceZ)
    {
        for (int i = 0; i < totalRows; i++)
        {
            allSpawnPoints.Add(new List<SpawnPoint>());
        }

        for (int i = 0; i < spawnList.Count; i++)
        {
            Vector3 tempPos = new Vector3(spawnList[i].gridPosition.y * _distanceX + spawnStartPos.x,
                                spawnStartPos.y + 3f, //3f is to give it a height to raycast from
                                spawnList[i].gridPosition.x * _distanceZ + spawnStartPos.z);

            RaycastHit floorHit = CheckForFloor(tempPos);

            if (!floorHit.collider.CompareTag("Enemy"))
            {
                SpawnPoint newSpawnPoint = Instantiate(spawnPoint, transform.parent).GetComponent<SpawnPoint>();
                newSpawnPoint.Initialize(tempPos, floorHit, this, (int)spawnList[i].gridPosition.x, (int)spawnList[i].gridPosition.y);
                allSpawnPoints[(int)spawnList[i].gridPosition.x].Add(newSpawnPoint);
            }
        }
    }
    #endregion

    #region SpawnFunctions
    /// <summary>
    /// Runtime entry that does nothing unless the area is locked; the steps run in this order
    /// because each reads fields set by the one before.
    /// </summary>
    public void SpawnPoints(int numOfCoins)
    {
        if (lockSpawning)
        {           
            coinsToSpawn = numOfCoins;
            ClearSpawnPoints();
            GetAreaBounds();
            CalculateStartSpawnPos();
            PlaceSpawnPoints();
        }
    }

    /// <summary>
    /// Rebuilds the whole editor grid from scratch at the current transform.
    /// </summary>
    public void SpawnPointsEditor()
    {
        ClearSpawnPoints();
        GetAreaBounds();
        CalculateStartSpawnPos();
        PlaceSpawnPointsEditor();
    }

    void CalculateStartSpawnPos()
    {
        //Calculates the first spawn position and the total columns and rows it can fit
        spawnBounds = spawnPoint.GetComponent<SpawnPoint>().GetCollectableCoinBounds();

        // With automaticSpacing off the Fit counts keep their old values, and CalculateDistances
        // uses spawnRows and spawnColumns instead.
        if (automaticSpacing)
        {
            if (ignoreDistance)
            {
                // Extents are doubled to full size; a depth of 10 (extent 5) with a coin width of
                // 1 gives 10 rows, and the coin width is used for both axes.
                totalRowsFit = (int)Mathf.Round(areaBounds.z * 2 / spawnBounds.x);
                totalColumnsFit = (int)Mathf.Round(areaBounds.x * 2 / spawnBounds.x);
            }

            else
            {
                totalRowsFit = (int)Mathf.Round(areaBounds.z * 2 / distanceZ);
                totalColumnsFit = (int)Mathf.Round(areaBounds.x * 2 / distanceX);
            }       
        }

        Debug.Log($"Total Rows: {totalRowsFit} Total Columns: {totalColumnsFit}");

        //We subtract the max.x and y with the spawnBounds to allow the spawnPosition to start from the left of the platform
        float spawnPosX = transform.position.x + spawnBounds.x / 2 - areaBounds.x;
        float spawnPosY = transform.position.y;
        spawnStartPos = new Vector3(spawnPosX, spawnPosY, transform.position.z - areaBounds.z + spawnBounds.x / 2);
    }

    void ClearSpawnPoints()
    {
        //Clears the spawn points
        for (int i = 0; i < allSpawnPoints.Count; i++)
        {
            for (int j = 0; j < allSpawnPoints[i].Count; j++)
            {
                // DestroyImmediate is used because this also runs in edit mode, where Destroy is
                // not allowed.
                DestroyImmediate(allSpawnPoints[i][j].gameObject);
            }
        }

        allSpawnPoints.Clear();
    }
    #endregion

    #region SpawnPlacement
    /// <summary>
    /// Walks every cell row by row and keeps a point only where the downward ray hits a collider
    /// not tagged Enemy; every row still gets a list, so after SpawnPointsEditor allSpawnPoints has
    /// totalRows entries.
    /// </summary>
    void PlaceSpawnPointsEditor()
    {
        float distanceX, distanceZ;
        CalculateDistances(out distanceX, out distanceZ);
        for (int y = 0; y < totalRows; y++)
        {
            allSpawnPoints.Add(new List<SpawnPoint>());
            for (int x = 0; x < totalColumns; x++)
            {
                Vector3 tempPos = new Vector3(x * distanceX + spawnStartPos.x,
                                spawnStartPos.y + 3, //3f is to give it a height to raycast from
                                y * distanceZ + spawnStartPos.z);
                //cast it down to see if we are colliding with the floor
                RaycastHit floorHit = CheckForFloor(tempPos);

                //we instantiate a collectable coin at the desired position
                if (floorHit.transform != null && !floorHit.collider.CompareTag("Enemy"))
                {
                    SpawnPoint newSpawnPoint = Instantiate(spawnPoint, transform.parent).GetComponent<SpawnPoint>();
                    newSpawnPoint.Initialize(tempPos, floorHit, this, y, x);

                    allSpawnPoints[y].Add(newSpawnPoint);
                }
            }
        }
    }

    /// <summary>
    /// The out values shadow the fields of the same name; this must run after
    /// CalculateStartSpawnPos, since it copies totalRowsFit, totalColumnsFit and spawnBounds set
    /// there.
    /// </summary>
    void CalculateDistances(out float _distanceX, out float _distanceZ)
    {
        _distanceX = distanceX;
        _distanceZ = distanceZ;

        if (automaticSpacing)
        {
            totalColumns = totalColumnsFit;
            totalRows = totalRowsFit;

            if (ignoreDistance)
            {
                _distanceX = spawnBounds.x;
                _distanceZ = spawnBounds.x;
            }
        }

        else
        {
            totalColumns = spawnColumns;
            totalRows = spawnRows;
        }
    }

    /// <summary>
    /// Casts straight down from height 100 at the X and Z of pos, so pos.y plays no part; the hit
    /// is returned whatever its tag, and a miss returns a default RaycastHit.
    /// </summary>
    RaycastHit CheckForFloor(Vector3 pos)
    {
        RaycastHit hit;
        if (Physics.Raycast(new Vector3(pos.x, 100, pos.z), Vector3.down, out hit))
        {
            if (hit.transform.CompareTag("Floor"))
            {
                
                return hit;
            }
        }

        return hit;
    }
    #endregion

    #region EditorCode
    private void Update()
    {
        // Runs in the editor too because of ExecuteInEditMode, so moving an unlocked area rebuilds
        // its grid.
        if (transform.hasChanged && !lockSpawning)
        {
            SpawnPointsEditor();
            transform.hasChanged = false;
        }
    }

    /// <summary>
    /// Called by SpawnPointChecker when a point is disabled; removes the first match only and
    /// destroys its object.
    /// </summary>
    public void RemoveSpawnPoint(SpawnPoint pointToRemove)
    {
        for (int i = 0; i < allSpawnPoints.Count; i++)
        {
            for (int j = 0; j < allSpawnPoints[i].Count; j++)
            {
                if (allSpawnPoints[i][j] == pointToRemove)
                {
                    allSpawnPoints[i].RemoveAt(j);
                    DestroyImmediate(pointToRemove.gameObject);
                    return;
                }
            }
        }
    }

    public void SaveSpawnConfig()
    {
        // Only the outer list is copied, so the allSpawnPoints.Clear() in ClearSpawnPoints does
        // not empty the list passed on; the row lists and points inside are shared.
        coinSpawnManager.GenerateSpawnTable(new List<List<SpawnPoint>>(allSpawnPoints), totalRows, totalColumns);
        // Set before the copy is made, so the new instance starts locked and its Start and Update
        // leave the grid alone.
        lockSpawning = true;
        ClearSpawnPoints();
        Instantiate(gameObject, transform.parent);
        DestroyImmediate(gameObject);
    }

    public void EnableForEditing()
    {
        ClearSpawnPoints();
        GetAreaBounds();
        CalculateStartSpawnPos();

        float distanceX, distanceZ;
        CalculateDistances(out distanceX, out distanceZ);
        // Reads the saved cells through GetAllSpawnPoints and lays a point on each so the layout
        // can be edited and saved again.
        List<SpawnPointData> spawnList = coinSpawnManager.GetAllSpawnPoints();


        SpawnAllPossibleCoinsForReediting(spawnList, distanceX, distanceZ);
    }
    #endregion
}
