/*
 * Builds each level as a chain of segment prefabs placed end to end by a shared position cursor.
 * InitializeForRun resets the cursor to the origin and destroys the old layout, keeping its end
 * segment as PreviousEndSegment. On New runs it picks a colour scheme and a template. It then
 * spawns the start segment plus the template, splits off the final segment as EndSegment and
 * measures LevelSize from its finish line. Other start types reuse the template and scheme of the
 * last New run, and revive runs skip segments before the last active one. Initialize subscribes to
 * the coin's segment-entry event, which advances CurrentSegmentIndex and removes the previous end
 * segment.
 */
using System.Collections.Generic;
using System.Linq;
using CoinRush.Data;
using CoinRush.Enums;
using CoinRush.Extensions;
using CoinRush.Utilities;
using HyperCasual.Data;
using HyperCasual.Extensions;
using UnityEngine;

namespace CoinRush.Components
{
    // Controls the layout segments in the game area
    public class LevelLayoutManager : MonoBehaviour
    {
        /// <summary>
        /// Shared prefabs: the start variants, the revive start, and the End segment appended to
        /// every template.
        /// </summary>
        public CommonSegmentData CommonSegments;
        public ColorSchemeMap SchemeMap;

        /// <summary>
        /// CreateLayoutTemplate reads these in order. The first two are used only in the editor;
        /// TestPackage with TestIndexes is used in any build.
        /// </summary>
        [Header("Test Layout")]
        public List<GameObject> TestSegments;
        public SegmentListData TestSegmentList;
        public LevelSegmentListData TestPackage;
        public List<int> TestIndexes;

        /// <summary>
        /// World point where the next spawned segment's StartPos goes. Each spawn moves it to that
        /// segment's EndPos.
        /// </summary>
        private Vector3 _next_position;

        /// <summary>
        /// Incremented once per segment the coin enters. Reaching 0 connects the joystick, so a
        /// seed of -1 from SetCurrentSegmentIndex makes the first entered segment do it.
        /// </summary>
        public int CurrentSegmentIndex { get; private set; }

        public ColorSchemeData ColorScheme { get; private set; }

        /// <summary>
        /// Prefab list ending with End. It is replaced only on New runs.
        /// </summary>
        public List<GameObject> LayoutTemplate { get; private set; }

        /// <summary>
        /// Spawned instances in order, without the end segment once generation finishes.
        /// </summary>
        public List<GameObject> Layout { get; private set; }

        /// <summary>
        /// Finish-line z minus one. LevelProgressDisplay divides the coin position by it.
        /// </summary>
        public float LevelSize { get; private set; }

        public LevelEndSegment EndSegment { get; private set; }

        public LevelEndSegment PreviousEndSegment { get; private set; }

        public RunManager Run => RunManager.Instance;

        public RunStartType StartType =>  Run.StartType;

        public bool TestingSegmentsEnabled => TestPackage.Target != null;

        /// <summary>
        /// Returns this so calls can be chained.
        /// </summary>
        public LevelLayoutManager SetCurrentSegmentIndex(int value)
        {
            Debug.LogFormat("LevelLayoutManager::Setting Current::{0}", value);
            CurrentSegmentIndex = value;
            return this;
        }

        /// <summary>
        /// The end segment, which generation pops off Layout and keeps apart.
        /// </summary>
        public LevelEndSegment FindEndSegment()
        {
            return EndSegment;
        }

        public void Initialize()
        {
            SchemeMap = InstantiateData.Perform(SchemeMap);
            Coin.Instance.EnteringSegment += HandleCoinEnteredSegment;
            SchemeMap.UpdateLists();
        }

        /// <summary>
        /// Destroys whichever end segments are set. Once destroyed, Unity's overloaded null
        /// comparison treats the stored references as null.
        /// </summary>
        public void HandleRunFailed()
        {
            Debug.Log("闯关失败");
            if (EndSegment != null)
            {
                Destroy(EndSegment.gameObject);
            }
            if (PreviousEndSegment != null)
            {
                Destroy(PreviousEndSegment.gameObject);
            }
        }

        public void InitializeInRun()
        {
            Debug.Log("LevelLayoutManager::Initializing In Run");
            if (PreviousEndSegment != null)
                PreviousEndSegment.Wall.SetActiveState(false);
        }

        /// <summary>
        /// The order matters: the cursor must be at zero before spawning, the old Layout is
        /// destroyed before it is replaced, HandleNewRun sets ColorScheme and LayoutTemplate that
        /// generation uses, and CalculateLevelSize needs EndSegment.
        /// </summary>
        public void InitializeForRun()
        {
            Debug.Log("LevelLayoutManager::Initializing For Run");
            _next_position = new Vector3(0, 0, 0);
            DestroyPreviousLayout();
            HandleNewRun();
            GenerateSegments();
            CalculateLevelSize();
        }

        private void HandleNewRun()
        {
            if (StartType == RunStartType.New)
            {
                // A scheme chosen through ColorSchemeSelection wins. Otherwise the map picks one
                // by the funnel's current level.
                ColorScheme = ColorSchemeSelection.Scheme ?? SchemeMap.GetScheme(Run.GetComponent<LevelFunnelManager>().CurrentLevel);

                RenderSettings.fogColor = ColorScheme.FogColor;
                Run.GetComponent<LevelCamaraManager>().MainCamera.GetComponent<Camera>().backgroundColor = ColorScheme.BackgroundColor;

                Debug.Log("生成一个新的临时门");
                GenerateLayoutTemplate();
            }
        }

        private void HandleReviveRun()
        {
            if (StartType == RunStartType.Revive)
            {              
                Debug.Log("LevelLayoutManager::Generating Layout Segments for revive");
                var target = LayoutTemplate.ToList();
                    target.InsertFirst(SelectStartSegment());
                Layout = new List<GameObject>();

                while (!target.IsEmpty())
                {
                    var new_target = target.PopFirst();
                    var new_segment = GenerateSegment(new_target)
                        .AddMarkers()
                        .UpdateScheme(ColorScheme);

                    Layout.Add(new_segment.gameObject);
                }

                EndSegment = Layout.PopLast().GetComponent<LevelEndSegment>();
                InitializeNewStartSegment();
            }
        }

        /// <summary>
        /// Puts the start segment from SelectStartSegment in front of the template. Each entry is
        /// spawned at the cursor with markers and the scheme applied. The last spawned object is
        /// then popped off Layout as EndSegment.
        /// </summary>
        private void GenerateSegments()
        {
            var target = LayoutTemplate.ToList();
            target.InsertFirst(SelectStartSegment());
            Layout = new List<GameObject>();

            if (StartType == RunStartType.Revive)
            {
                
                bool start_position_reached = false;

                // With no last active segment the value "NewStart" is used, which counts the start
                // as reached on the first entry.
                var lastsegment = RunManager.Instance.GetLastActiveSegment() == null ? "NewStart" : RunManager.Instance.GetLastActiveSegment();
                while (!target.IsEmpty())
                {
                    var new_target = target.PopFirst();                   
                    if (!start_position_reached)
                        if (new_target.transform.name == lastsegment || lastsegment == "NewStart" || lastsegment == "Segment")
                            start_position_reached = true;
                    // Until the last active segment is met, only entries named "Revive" or named
                    // like End are spawned. Skipped entries don't move the cursor. Example:
                    // template [Revive, A, B, C, End] with last segment "B" spawns Revive, B, C,
                    // End, with B placed right after Revive.
                    if(start_position_reached || new_target.transform.name == "Revive" || new_target.transform.name == CommonSegments.End.name)
                    {
                        var new_segment = GenerateSegment(new_target)
                            .AddMarkers()
                            .UpdateScheme(ColorScheme);

                        Layout.Add(new_segment.gameObject);
                    }
                }
            }
            else
            {
                while (!target.IsEmpty())
                {
                    var new_target = target.PopFirst();
                    var new_segment = GenerateSegment(new_target)
                        .AddMarkers()
                        .UpdateScheme(ColorScheme);

                    Layout.Add(new_segment.gameObject);
                }
            }

            

            // The last spawned object is the End prefab appended by GenerateLayoutTemplate, so it
            // carries the LevelEndSegment.
            EndSegment = Layout.PopLast().GetComponent<LevelEndSegment>();
            InitializeNewStartSegment();
        }

        private void GenerateSegmentsRevive()
        {
            var target = LayoutTemplate.ToList();
            target.InsertFirst(SelectStartSegment());
            Layout = new List<GameObject>();

            while (!target.IsEmpty())
            {
                var new_target = target.PopFirst();
                var new_segment = GenerateSegment(new_target)
                    .AddMarkers()
                    .UpdateScheme(ColorScheme);

                Layout.Add(new_segment.gameObject);
            }

            EndSegment = Layout.PopLast().GetComponent<LevelEndSegment>();
            InitializeNewStartSegment();
        }


        /// <summary>
        /// Places the segment so its StartPos lands on the cursor, then moves the cursor to its
        /// EndPos. Example, with no rotation or scale: cursor (0,0,10) and StartPos local (0,0,-5)
        /// put the root at (0,0,15). An EndPos at local (0,0,5) then moves the cursor to (0,0,20).
        /// </summary>
        public Segment GenerateSegment(GameObject segment_target)
        {
            Segment segment = Utils.SpawnObject(segment_target, transform, true).GetComponent<Segment>();
            segment.transform.position = _next_position - segment.StartPos.localPosition;
            _next_position = segment.EndPos.position;
            return segment;
        }

        private void InitializeNewStartSegment()
        {
            // Only the first spawned segment and its children are searched.
            LevelNewStartSegment new_start_segment = Layout[0].GetComponentInChildren<LevelNewStartSegment>();
            if (new_start_segment != null)
                new_start_segment.InitializeForRun();
        }

        /// <summary>
        /// Reaching index 0 connects the joystick with a zero-position touch. Reaching 1 destroys
        /// the previous level's end segment half a second later.
        /// </summary>
        private void HandleCoinEnteredSegment(object sender, ValueArgs<Segment> args)
        {
            CurrentSegmentIndex++;
            if (CurrentSegmentIndex == 0)
                Joystick.Instance.Connect().InputListener_TouchScreen(Vector3.zero);

            if (CurrentSegmentIndex == 1 && PreviousEndSegment != null)
                Destroy(PreviousEndSegment.gameObject, 0.5f);
        }

        private void GenerateLayoutTemplate()
        {
            LayoutTemplate = CreateLayoutTemplate();
            // Every template therefore ends with the segment that generation splits off as
            // EndSegment.
            LayoutTemplate.InsertLast(CommonSegments.End);
        }

        /// <summary>
        /// Revive takes precedence. Otherwise the first consecutive run gets StartNewRun and later
        /// runs get StartContinueRun.
        /// </summary>
        private GameObject SelectStartSegment()
        {
            bool isFirstRun = RunManager.Instance.ConsecutiveRuns == 0;

            if (StartType == RunStartType.Revive)
                return CommonSegments.Revive;

            return isFirstRun ? CommonSegments.StartNewRun : CommonSegments.StartContinueRun;
        }

        private void DestroyPreviousLayout()
        {
            // Skipped when Layout is null or empty. EndSegment is not in Layout, so it survives
            // and replaces PreviousEndSegment.
            if (!Layout.IsNullOrEmpty())
            {
                foreach (var target in Layout)
                    Destroy(target);

                PreviousEndSegment = EndSegment;
            }
        }

        private void CalculateLevelSize()
        {
            // The true argument includes inactive children. Example: a finish line at z = 120
            // gives LevelSize 119.
            LevelSize = EndSegment.GetComponentInChildren<FinishLine>(true).transform.position.z - 1;
        }

        /// <summary>
        /// Test sources come first in the order checked. Without any, the LevelFunnelManager on
        /// this object supplies the template.
        /// </summary>
        private List<GameObject> CreateLayoutTemplate()
        {
            if (!TestSegments.IsNullOrEmpty() && Application.isEditor) // Use test configuration of segments with EditorOnly
            {
                Debug.Log("111");
                return TestSegments.ToList();
            }
                

            if (TestSegmentList != null && Application.isEditor) // Use test configuration of segments in test segment list
                return Utilities.TestUtilities.GenerateTestSegmentList.Perform(TestSegmentList);

            if (TestPackage.Target != null && !TestIndexes.IsNullOrEmpty()) // Use test configuration of segments in package
                return Utilities.TestUtilities.GenerateTestLayout.Perform(TestPackage, TestIndexes);

            return GetComponent<LevelFunnelManager>().GenerateLayoutTemplate();
        }
    }
}
