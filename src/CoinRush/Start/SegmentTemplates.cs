using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using CoinRush.Components;
using UnityEngine;

namespace CoinRush.Start
{
    /// <summary>
    /// Segment prefabs made of plain boxes. A segment runs along +z from its StartPos (z = 0) to its
    /// EndPos; floors are 8 wide with their top at the StartPos height, so the coin (x = 0) rolls
    /// down the middle. Obstacles stand to the sides or leave a gap in the middle.
    /// </summary>
    internal static class SegmentTemplates
    {
        private const float Width = 8f;

        internal static GameObject StartNewRun(Transform prefabs)
        {
            var segment = Plain(prefabs, "StartNewRun", 10f);
            var handle = GameStart.Child(segment.transform, "Handle", typeof(Animator));
            handle.GetComponent<Animator>().enabled = false;
            segment.AddComponent<LevelNewStartSegment>().HandleAnimator = handle.GetComponent<Animator>();
            return segment;
        }

        /// <summary>
        /// The next level's first segment: the follow camera starts again once the coin is out of
        /// the tunnel.
        /// </summary>
        internal static GameObject StartContinueRun(Transform prefabs)
        {
            var segment = Plain(prefabs, "StartContinueRun", 10f);
            Box(segment, "StartPlayerCam", "StartPlayerCam", new Vector3(0f, 1f, 2f), new Vector3(Width, 4f, 1f), true);
            return segment;
        }

        internal static GameObject Plain(Transform prefabs, string name, float length)
        {
            var segment = NewSegment(prefabs, name, length, 0f);
            Floor(segment, "Floor", "Floor", 0f, length, 0f);
            return segment;
        }

        /// <summary>
        /// A floor with a saved spawn grid: 5 rows of 3 cells (x = -2, 0, 2), all over the floor.
        /// </summary>
        internal static GameObject Straight(Transform prefabs, GameObject spawnPoint)
        {
            var segment = Plain(prefabs, "Straight", 20f);
            SpawnArea(segment, spawnPoint, new Vector3(0f, 0.05f, 10f), 5, 3);
            return segment;
        }

        internal static GameObject SideBlocks(Transform prefabs)
        {
            var segment = Plain(prefabs, "SideBlocks", 20f);
            Obstacle(segment, "BlockLeft", new Vector3(-3f, 1f, 6f), new Vector3(2f, 2f, 2f));
            Obstacle(segment, "BlockRight", new Vector3(3f, 1f, 6f), new Vector3(2f, 2f, 2f));
            Obstacle(segment, "PillarLeft", new Vector3(-2.5f, 1f, 14f), new Vector3(1f, 2f, 1f));
            Obstacle(segment, "PillarRight", new Vector3(2.5f, 1f, 14f), new Vector3(1f, 2f, 1f));
            return segment;
        }

        /// <summary>
        /// A wall across the track with a 2-wide gap in the middle.
        /// </summary>
        internal static GameObject Gate(Transform prefabs)
        {
            var segment = Plain(prefabs, "Gate", 20f);
            Obstacle(segment, "GateLeft", new Vector3(-2.5f, 1f, 10f), new Vector3(3f, 2f, 1f));
            Obstacle(segment, "GateRight", new Vector3(2.5f, 1f, 10f), new Vector3(3f, 2f, 1f));
            return segment;
        }

        internal static GameObject AcceleratorStrip(Transform prefabs, GameObject spawnPoint)
        {
            var segment = Plain(prefabs, "Accelerator", 20f);
            var strip = Box(segment, "Booster", "Accelerator", new Vector3(0f, 0.05f, 7f), new Vector3(3f, 0.3f, 8f), true);
            strip.AddComponent<Accelerator>().ForwardSpeed = 18f;
            SpawnArea(segment, spawnPoint, new Vector3(0f, 0.05f, 15f), 2, 3);
            return segment;
        }

        /// <summary>
        /// Leaving the "RampAccelerator" strip at the upper floor's edge is the jump; the coin drops
        /// one unit and lands on the "Ramp" floor. The segment ends one unit lower than it starts.
        /// </summary>
        internal static GameObject Ramp(Transform prefabs)
        {
            var segment = NewSegment(prefabs, "Ramp", 20f, -1f);
            Floor(segment, "Floor", "Floor", 0f, 8f, 0f);
            Box(segment, "RampStrip", "RampAccelerator", new Vector3(0f, 0.1f, 6.5f), new Vector3(4f, 0.6f, 3f), true);
            Floor(segment, "Landing", "Ramp", 8f, 16f, -1f);
            Floor(segment, "FloorLow", "Floor", 16f, 20f, -1f);
            return segment;
        }

        /// <summary>
        /// A block sliding back and forth on the left side, clear of the middle.
        /// </summary>
        internal static GameObject MovingBlocks(Transform prefabs)
        {
            var segment = Plain(prefabs, "MovingBlocks", 20f);
            var block = Obstacle(segment, "Slider", new Vector3(-3.5f, 1f, 10f), new Vector3(1f, 2f, 2f));
            var mover = block.AddComponent<Mover>();
            mover.MoveEndPos = new Vector3(1.5f, 0f, 0f);
            mover.Curve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
            mover.MoveDuration = 1.5f;
            mover.Repeat = true;
            mover.ActivationDistance = 15f;
            return segment;
        }

        /// <summary>
        /// The finish: the follow camera's stop, the finish line, the final jump, a lower landing floor with the register and
        /// camera triggers, the wall, the end tunnel and the speed-restore trigger, and End where the
        /// next level starts.
        /// </summary>
        internal static GameObject End(Transform prefabs)
        {
            var segment = NewSegment(prefabs, "End", 60f, -2f);
            var end = segment.AddComponent<LevelEndSegment>();
            end.End = segment.GetComponent<Segment>().EndPos;
            Floor(segment, "Floor", "Floor", 0f, 10f, 0f);
            // The follow camera stops before the finish.
            Box(segment, "StopPlayerCam", "StopPlayerCam", new Vector3(0f, 1f, 2f), new Vector3(Width, 4f, 1f), true);

            var finish = Box(segment, "FinishLine", "Untagged", new Vector3(0f, 1f, 5f), new Vector3(Width, 4f, 0.5f), true).AddComponent<FinishLine>();
            var confetti = GameStart.Child(segment.transform, "Confetti");
            confetti.SetActive(false);
            finish.ActivateOnTouch = new List<GameObject> { confetti };

            end.FinalJump = Floor(segment, "FinalJump", "Floor", 10f, 16f, 0f).AddComponent<FinalJump>();
            end.LandingTarget = Point(segment, "LandingTarget", new Vector3(0f, -1.5f, 24f));
            Floor(segment, "TunnelFloor", "Floor", 20f, 60f, -2f);
            end.RegisterTrigger = PlayerTrigger(segment, "RegisterTrigger", 30f);
            end.EndTunnelEntryCamStart = Point(segment, "EndTunnelEntryCamStart", new Vector3(0f, 0f, 38f));
            end.CameraEnterTrigger = PlayerTrigger(segment, "CameraEnterTrigger", 44f);
            end.CameraTunnelTrigger = PlayerTrigger(segment, "CameraTunnelTrigger", 48f);
            end.Wall = Box(segment, "Wall", "Untagged", new Vector3(0f, 0f, 52f), new Vector3(Width, 6f, 1f), false);
            end.EndTunnel = Box(segment, "EndTunnel", "Untagged", new Vector3(0f, -1f, 54f), new Vector3(Width, 4f, 1f), true).AddComponent<EndTunnelTrigger>();
            end.SpeedRestoreTrigger = PlayerTrigger(segment, "SpeedRestoreTrigger", 57f);
            return segment;
        }

        /// <summary>
        /// The spawn point prefab and the collectable coin it spawns.
        /// </summary>
        internal static GameObject SpawnPointTemplate(Transform prefabs)
        {
            var coin = Collectable(prefabs, "CollectableCoin", typeof(CollectableCoin));
            coin.GetComponent<CollectableCoin>().collectableCoinBody = coin.transform.Find("Body").gameObject;
            return SpawnPointTemplate(prefabs, "SpawnPoint", typeof(SpawnPoint), coin);
        }

        /// <summary>
        /// A spawn point prefab of the given SpawnPoint type that spawns collectable.
        /// </summary>
        internal static GameObject SpawnPointTemplate(Transform prefabs, string name, Type type, GameObject collectable)
        {
            var point = GameStart.Child(prefabs, name, type).GetComponent<SpawnPoint>();
            point.refImage = GameStart.Child(point.transform, "RefImage", typeof(SpriteRenderer));
            point.collectableCoinPrefab = collectable;
            point.spawnPointData = NewSpawnPointData();
            return point.gameObject;
        }

        /// <summary>
        /// A trigger collectable prefab of the given type, with the Body it shows.
        /// </summary>
        internal static GameObject Collectable(Transform prefabs, string name, Type type)
        {
            var collectable = GameStart.Child(prefabs, name, typeof(BoxCollider), type);
            collectable.GetComponent<BoxCollider>().isTrigger = true;
            GameStart.Child(collectable.transform, "Body", typeof(MeshFilter), typeof(MeshRenderer));
            return collectable;
        }

        private static GameObject NewSegment(Transform prefabs, string name, float length, float endHeight)
        {
            var root = GameStart.Child(prefabs, name, typeof(Segment));
            var segment = root.GetComponent<Segment>();
            segment.StartPos = Point(root, "StartPos", Vector3.zero);
            segment.EndPos = Point(root, "EndPos", new Vector3(0f, endHeight, length));
            return root;
        }

        private static Transform Point(GameObject segment, string name, Vector3 position)
        {
            var point = GameStart.Child(segment.transform, name);
            point.transform.localPosition = position;
            return point.transform;
        }

        /// <summary>
        /// A floor slab 1 thick from fromZ to toZ, its top at the given height.
        /// </summary>
        private static GameObject Floor(GameObject segment, string name, string tag, float fromZ, float toZ, float top)
        {
            return Box(segment, name, tag, new Vector3(0f, top - 0.5f, (fromZ + toZ) / 2f), new Vector3(Width, 1f, toZ - fromZ), false);
        }

        private static GameObject Obstacle(GameObject segment, string name, Vector3 center, Vector3 size)
        {
            var block = Box(segment, name, "Enemy", center, size, false);
            block.AddComponent<ColliderTriggerReporter3D>();
            return block;
        }

        private static PlayerTrigger PlayerTrigger(GameObject segment, string name, float z)
        {
            return Box(segment, name, "Untagged", new Vector3(0f, -1f, z), new Vector3(Width, 4f, 1f), true).AddComponent<PlayerTrigger>();
        }

        /// <summary>
        /// A box collider; solid boxes also get a renderer (blank art) for the colour scheme.
        /// </summary>
        private static GameObject Box(GameObject segment, string name, string tag, Vector3 center, Vector3 size, bool trigger)
        {
            var box = GameStart.Child(segment.transform, name, typeof(BoxCollider));
            box.tag = tag;
            box.transform.localPosition = center;
            var collider = box.GetComponent<BoxCollider>();
            collider.size = size;
            collider.isTrigger = trigger;
            if (!trigger)
                box.AddComponent<MeshRenderer>();
            return box;
        }

        /// <summary>
        /// A locked spawn area whose saved table marks every cell of its rows x columns grid. Its
        /// renderer's size is the area: 4.5 wide (3 columns 2 apart) and 2 per row deep.
        /// </summary>
        private static void SpawnArea(GameObject segment, GameObject spawnPoint, Vector3 center, int rows, int columns)
        {
            var go = GameStart.Child(segment.transform, "SpawnArea", typeof(MeshRenderer), typeof(SpawnArea), typeof(CoinSpawnManager));
            go.transform.localPosition = center;
            go.transform.localScale = new Vector3(4.5f, 0.1f, rows * 2f);
            var area = go.GetComponent<SpawnArea>();
            area.lockSpawning = true;
            area.spawnPoint = spawnPoint;
            area.spawnRows = rows;
            area.spawnColumns = columns;
            area.distanceX = 2f;
            area.distanceZ = 2f;

            var cells = new List<SpawnPointData>();
            var table = new List<bool>();
            for (int row = 0; row < rows; row++)
            {
                for (int column = 0; column < columns; column++)
                {
                    var cell = NewSpawnPointData();
                    cell.Init(Vector3.zero, new Vector2(row, column), area);
                    cells.Add(cell);
                    table.Add(true);
                }
            }
            var manager = go.GetComponent<CoinSpawnManager>();
            SetField(manager, "allSpawnPoints", cells);
            SetField(manager, "spawnTable", table);
            SetField(manager, "rows", rows);
            SetField(manager, "columns", columns);
        }

        /// <summary>
        /// SpawnPointData has only a copy constructor; like the engine's deserialiser, make it
        /// without one.
        /// </summary>
        private static SpawnPointData NewSpawnPointData()
        {
            return (SpawnPointData)RuntimeHelpers.GetUninitializedObject(typeof(SpawnPointData));
        }

        /// <summary>
        /// Sets a private serialised field, as the saved prefab would.
        /// </summary>
        private static void SetField(object target, string name, object value)
        {
            target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
        }
    }
}
