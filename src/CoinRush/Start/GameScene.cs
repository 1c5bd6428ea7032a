/*
 * Builds the game scene in an order of dependencies. The inactive Prefabs holder comes first so
 * every template can be parented under it. Then the root services, and the common segments before
 * the coin, which starts at their CoinStartPosition. Next the RunManager object, which carries
 * every level manager as a sibling component. The cameras come before DebugTemplates, which adds
 * to their Targets. StartRunMenu comes before the panels, shop screens and NoInternetMessage that
 * hang off it and its canvas. The core start and SdkStart run last, once everything exists.
 */
using System;
using System.Collections.Generic;
using Cinemachine;
using CoinRush.Components;
using CoinRush.Components.GameComponents;
using CoinRush.Data;
using CoinRush.Skins;
using HyperCasual.PsdkSupport;
using UnityEngine;
using UnityEngine.UI;

namespace CoinRush.Start
{
    /// <summary>
    /// Scene 1, the game: services, the coin, cameras, the start menu, the RunManager object with
    /// its data, and the prefab templates under one inactive "Prefabs" holder (so they never wake).
    /// </summary>
    internal static class GameScene
    {
        internal static void Build()
        {
            var prefabs = new GameObject("Prefabs");
            // Made inactive before anything is parented under it, so no template is ever active in
            // the hierarchy, even briefly.
            prefabs.SetActive(false);
            var p = prefabs.transform;

            GameStart.Child(null, "DataHolder", typeof(DataHolder)).GetComponent<DataHolder>().data = GameAssets.Tuning();
            // Kept in a local so the same SkinsData goes to SkinsState here and to
            // ScreenTemplates.Build later; the state and the shop then read one list.
            var skins = GameAssets.Skins();
            GameStart.Child(null, "SkinsState", typeof(SkinsState)).GetComponent<SkinsState>().skinsData = skins;
            BuildSoundManager();
            var psdk = GameStart.Child(null, "PSDKWrapper", typeof(PSDKWrapper)).GetComponent<PSDKWrapper>();
            psdk.psdkData = GameAssets.PsdkData();
            GameStart.Child(null, "Joystick", typeof(Joystick));
            GameStart.Child(null, "CollisionManager", typeof(CollisionManager));

            // The revive segment is a Plain template of length 10; all four go under the prefab
            // holder.
            var layoutData = GameAssets.CommonSegments(SegmentTemplates.StartNewRun(p), SegmentTemplates.StartContinueRun(p),
                SegmentTemplates.Plain(p, "Revive", 10f), SegmentTemplates.End(p));
            BuildCoin(p, layoutData.CoinStartPosition);
            BuildPlayerTail(p);

            // All on one GameObject, so each manager can reach the others with GetComponent.
            // DebugTemplates.Build relies on this.
            var runObject = GameStart.Child(null, "RunManager", typeof(RunManager), typeof(LevelLayoutManager), typeof(LevelFunnelManager),
                typeof(LevelCamaraManager), typeof(LevelFinishManager), typeof(GameCurrencyManager), typeof(NativeCampaignManager),
                typeof(LevelInterfaceManager), typeof(SpawnAreaController), typeof(LevelDebugManager));
            // Set to 20.
            runObject.GetComponent<RunManager>().reviveLevelCompletedPercentage = 20;

            var layout = runObject.GetComponent<LevelLayoutManager>();
            layout.CommonSegments = layoutData;
            layout.SchemeMap = GameAssets.Schemes();
            // The debug tools fill the test package.
            layout.TestPackage = new LevelSegmentListData();

            // One spawn point template, shared by the Straight and AcceleratorStrip segments.
            var spawnPoint = SegmentTemplates.SpawnPointTemplate(p);
            runObject.GetComponent<LevelFunnelManager>().LevelList = GameAssets.LevelList(
                new List<GameObject> { SegmentTemplates.Straight(p, spawnPoint), SegmentTemplates.SideBlocks(p), SegmentTemplates.Gate(p) },
                new List<GameObject> { SegmentTemplates.AcceleratorStrip(p, spawnPoint), SegmentTemplates.Ramp(p), SegmentTemplates.MovingBlocks(p) });

            var backdrop = GameStart.Child(runObject.transform, "Backdrop", typeof(MeshRenderer), typeof(RandomizeTransformData));
            // A child of RunManager, placed 30 below and 150 ahead of it in local space.
            backdrop.transform.localPosition = new Vector3(0f, -30f, 150f);
            backdrop.GetComponent<RandomizeTransformData>().PositionRange = new Vector3(20f, 5f, 0f);

            // Must run before DebugTemplates.Build, which adds to cameras.Targets and parents
            // nodes under Targets[0].
            BuildCameras(runObject.GetComponent<LevelCamaraManager>());

            var ui = runObject.GetComponent<LevelInterfaceManager>();
            // Starts with an empty list of active screens.
            ui.activeScreens = new List<GameObject>();
            ui.StartRunMenu = BuildStartRunMenu();
            MenuPanels.Build(ui.StartRunMenu);
            ScreenTemplates.Build(ui, p, skins);
            RedPackets.Build(ui, runObject.GetComponent<RunManager>(), p);

            DebugTemplates.Build(runObject.GetComponent<LevelDebugManager>(), p);

            // The parent is the "Canvas" root that BuildStartRunMenu created.
            NoInternetMessage.Build(ui.StartRunMenu.transform.parent);

            // The game's start sets the PSDK going; it reports ready on the next frame.
            psdk.InitializePSDKCore();
            SdkStart.Build(psdk, runObject);
        }

        private static void BuildSoundManager()
        {
            // Four AudioSources on one object. GetComponents returns them in the order they were
            // added, so indices 0 to 3 map to music, sfx, additional and overlapping.
            var go = GameStart.Child(null, "SoundManager", typeof(AudioSource), typeof(AudioSource), typeof(AudioSource), typeof(AudioSource),
                typeof(SoundManager));
            var sources = go.GetComponents<AudioSource>();
            var sound = go.GetComponent<SoundManager>();
            sound.musicSource = sources[0];
            sound.sfxSource = sources[1];
            sound.additionalSfxSource = sources[2];
            sound.overlappingSfxSource = sources[3];
            sound.soundsList = GameAssets.Sounds();
        }

        /// <summary>
        /// The coin: a 1-high box rolling along +z, its graphics, follow target and trail.
        /// </summary>
        private static void BuildCoin(Transform prefabs, Vector3 position)
        {
            var go = GameStart.Child(null, "Coin", typeof(Rigidbody), typeof(BoxCollider), typeof(Coin), typeof(CoinFace),
                typeof(CoinParticles), typeof(FallDetector), typeof(ColliderTriggerReporter3D));
            // Tagged "Player".
            go.tag = "Player";
            go.transform.position = position;
            // The box is 0.4 wide, 1 high and 1 deep.
            go.GetComponent<BoxCollider>().size = new Vector3(0.4f, 1f, 1f);

            var coin = go.GetComponent<Coin>();
            coin.AngleLerp = 8f;
            coin.LevelSpeeds = new[] { 10, 11, 12 };
            coin.FadedObstacleMaterial = GameAssets.NewMaterial("FadedObstacle", Color.white);
            coin.graphics = GameStart.Child(go.transform, "Graphics").transform;
            coin.MaterialAndMeshHolder = GameStart.Child(coin.graphics, "Model", typeof(MeshFilter), typeof(MeshRenderer));
            coin.FollowTarget = GameStart.Child(go.transform, "FollowTarget").transform;
            coin.VisibilityMarker = GameStart.Child(go.transform, "VisibilityMarker").transform;
            // Sits 0.5 up and 3 behind the coin's centre.
            coin.VisibilityMarker.localPosition = new Vector3(0f, 0.5f, -3f);
            coin.TrailRenderer = GameStart.Child(go.transform, "Trail");

            var face = go.GetComponent<CoinFace>();
            face.ChangeTarget = GameStart.Child(coin.graphics, "Face", typeof(MeshRenderer)).GetComponent<MeshRenderer>();
            face.HappyMaterial = GameAssets.NewMaterial("HappyFace", Color.white);
            face.StressedMaterial = GameAssets.NewMaterial("StressedFace", Color.white);

            // The hit particles object lives under the inactive prefab holder, not under the coin.
            go.GetComponent<CoinParticles>().HitParticles = GameStart.Child(prefabs, "HitParticles");
            var fall = go.GetComponent<FallDetector>();
            fall.TimeWithNoGroundMax = 1f;
            fall.FallTimeMax = 1f;
        }

        /// <summary>
        /// Collected coins trail the player as ghost links.
        /// </summary>
        private static void BuildPlayerTail(Transform prefabs)
        {
            // The tail link is built inside the prefab holder, and its body gets its own collider
            // and rigidbody. Only PlayerTailManager refers to it, as tailPrefab.
            var link = GameStart.Child(prefabs, "CoinTailLink", typeof(CoinTail)).GetComponent<CoinTail>();
            var body = GameStart.Child(link.transform, "Body", typeof(MeshFilter), typeof(MeshRenderer), typeof(BoxCollider), typeof(Rigidbody));
            body.GetComponent<MeshRenderer>().material = GameAssets.NewMaterial("TailCoin", Color.yellow);
            link.coinTailBody = body.transform;
            GameStart.Child(null, "PlayerTail", typeof(PlayerTailManager)).GetComponent<PlayerTailManager>().tailPrefab = link;
        }

        /// <summary>
        /// The main camera, one camera rig and the follow and tunnel virtual cameras. Every camera
        /// starts active, so each can be reset.
        /// </summary>
        private static void BuildCameras(LevelCamaraManager cameras)
        {
            // The main camera starts at (0, 6, -6), the same position VirtualCamera gives every
            // virtual camera.
            cameras.MainCamera = GameStart.Child(null, "Main Camera", typeof(Camera), typeof(TransformReset));
            cameras.MainCamera.transform.position = new Vector3(0f, 6f, -6f);

            var rig = VirtualCamera("CameraRig", null, typeof(CameraController));
            rig.GetComponent<CameraController>().cinemachineVirtualCamera = rig.GetComponent<CinemachineVirtualCamera>();
            cameras.Targets = new List<GameObject> { rig };

            cameras.playerFollowCam = VirtualCamera("PlayerFollowCam", null).GetComponent<CinemachineVirtualCamera>();
            cameras.enterTunnelCamHolder = GameStart.Child(null, "EnterTunnelCamHolder").transform;
            // Only the enter-tunnel camera has a parent, its holder; the other virtual cameras are
            // root objects.
            cameras.enterTunnelCam = VirtualCamera("EnterTunnelCam", cameras.enterTunnelCamHolder).GetComponent<CinemachineVirtualCamera>();
            cameras.tunnelCam = VirtualCamera("TunnelCam", null).GetComponent<CinemachineVirtualCamera>();
        }

        private static GameObject VirtualCamera(string name, Transform parent, params Type[] extra)
        {
            var go = GameStart.Child(parent, name, typeof(CinemachineVirtualCamera), typeof(TransformReset));
            foreach (var type in extra)
                go.AddComponent(type);
            // Set after parenting, as a world position, so a child camera also lands at (0, 6,
            // -6).
            go.transform.position = new Vector3(0f, 6f, -6f);
            return go;
        }

        /// <summary>
        /// The start menu: a tap anywhere on it hides it, which starts the run. Its skins button
        /// opens the shop over it.
        /// </summary>
        private static GameObject BuildStartRunMenu()
        {
            // A root object named "Canvas". Program's IsCanvas recognises canvases only as roots
            // whose name ends in "Canvas", so the start menu under it counts as a screen.
            var canvas = ScreenTemplates.Ui(null, "Canvas");
            var menu = ScreenTemplates.Ui(canvas.transform, "StartRunMenu", typeof(OnTouchDown));
            var touch = menu.GetComponent<OnTouchDown>();
            // Given a new UnityEvent before the listener is added.
            touch.TouchDown = new UnityEngine.Events.UnityEvent();
            // The lambda captures the menu and turns it off on the first touch.
            touch.TouchDown.AddListener(() => menu.SetActive(false));
            ScreenTemplates.Label<Text>(menu, "TapToPlay", TextIds.tapToPlay);
            var skinsButton = ScreenTemplates.AddButton(menu, "SkinsButton", null, typeof(SkinsButton));
            // AddButton was given no action, so the SkinsButton component added onto the same
            // button is wired here.
            skinsButton.GetComponent<Button>().onClick.AddListener(skinsButton.GetComponent<SkinsButton>().SkinsButtonClicked);
            return menu;
        }
    }
}
