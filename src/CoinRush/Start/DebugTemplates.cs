/*
 * Build fills the development tools on the LevelDebugManager. It reads LevelLayoutManager,
 * LevelCamaraManager and RunManager from the same GameObject, so those components must sit beside
 * it. It also appends to and parents under cameras.Targets[0], so the camera targets must already
 * exist. View and Menu create UI objects under the inactive prefab holder. Button pairs each new
 * button with a Text label, and OnClick wires actions that belong to components added onto the
 * button itself.
 */
using System;
using System.Collections.Generic;
using Cinemachine;
using CoinRush.Components;
using CoinRush.Components.UIComponents.DebugUI;
using CoinRush.Data;
using CoinRush.UIComponents;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace CoinRush.Start
{
    /// <summary>
    /// The development build's prefabs LevelDebugManager instantiates: the readouts, the menu shown
    /// between runs and the camera setup buttons; with what they work on: a second camera rig to
    /// cycle to, the camera nodes and a test package of segments.
    /// </summary>
    internal static class DebugTemplates
    {
        internal static void Build(LevelDebugManager debug, Transform prefabs)
        {
            var layout = debug.GetComponent<LevelLayoutManager>();
            // A separate SegmentListData built here, holding two new segment objects, so the test
            // package never shares a list with the level packs.
            var package = ScriptableObject.CreateInstance<SegmentListData>();
            package.name = "TestPackage";
            package.Segments = new List<GameObject> { Renamed(SegmentTemplates.Ramp(prefabs), "TestRamp"), Renamed(SegmentTemplates.Gate(prefabs), "TestGate") };
            // Fills the empty LevelSegmentListData that GameScene left on the layout manager;
            // TestIndexes starts out empty.
            layout.TestPackage.Target = package;
            layout.TestIndexes = new List<int>();

            var cameras = debug.GetComponent<LevelCamaraManager>();
            // The second rig is a root object at (0, 10, -4), away from the first rig's (0, 6,
            // -6). Adding it makes Targets hold two rigs, with the original still at index 0.
            var rig = GameStart.Child(null, "CameraRig2", typeof(CinemachineVirtualCamera), typeof(TransformReset), typeof(CameraController));
            rig.transform.position = new Vector3(0f, 10f, -4f);
            rig.GetComponent<CameraController>().cinemachineVirtualCamera = rig.GetComponent<CinemachineVirtualCamera>();
            cameras.Targets.Add(rig);

            debug.DebugView = View(prefabs);
            debug.DebugMenu = Menu(prefabs, debug.GetComponent<RunManager>());

            debug.DebugCameraSetup = ScreenTemplates.Ui(prefabs, "DebugCameraSetup", typeof(DebugCameraSetup));
            var setup = debug.DebugCameraSetup.GetComponent<DebugCameraSetup>();
            setup.CameraButtons = new List<Button>();
            debug.CameraNodes = new List<GameObject>();
            // i runs from 1 to 3, which makes CameraSetup1–3 buttons inside the setup UI and
            // CameraNode1–3. The nodes are children of Targets[0], the first rig, so they move
            // with it.
            for (int i = 1; i <= 3; i++)
            {
                setup.CameraButtons.Add(Button(setup.gameObject, "CameraSetup" + i, "Camera " + i, null).GetComponent<Button>());
                debug.CameraNodes.Add(GameStart.Child(cameras.Targets[0].transform, "CameraNode" + i));
            }
        }

        private static GameObject View(Transform prefabs)
        {
            // Four empty Text labels that LevelDebugDisplay is handed to write into.
            var view = ScreenTemplates.Ui(prefabs, "DebugView", typeof(LevelDebugDisplay));
            var display = view.GetComponent<LevelDebugDisplay>();
            display.LevelNameDisplay = ScreenTemplates.Label<Text>(view, "DebugLevelList", string.Empty);
            display.SegmentNameDisplay = ScreenTemplates.Label<Text>(view, "DebugSegment", string.Empty);
            display.SegmentCountDisplay = ScreenTemplates.Label<Text>(view, "DebugSegmentCount", string.Empty);
            display.FPSDisplay = ScreenTemplates.Label<Text>(view, "DebugFps", string.Empty);
            return view;
        }

        /// <summary>
        /// The level field, the toggles and the test buttons; the fade toggle hides the label of the
        /// debug view toggle.
        /// </summary>
        private static GameObject Menu(Transform prefabs, RunManager run)
        {
            var menu = ScreenTemplates.Ui(prefabs, "DebugMenu", typeof(DebugLevelSelection));
            var levels = menu.GetComponent<DebugLevelSelection>();
            levels.CurrentLevelDisplay = ScreenTemplates.Label<Text>(menu, "CurrentLevel", string.Empty);
            levels.LevelInput = ScreenTemplates.Ui(menu.transform, "LevelInput", typeof(InputField)).GetComponent<InputField>();
            Button(menu, "SetLevelButton", "Set Level", levels.SetLevel);

            // Created with no click action, because the action belongs to the ToggleDebugView
            // component that this same call adds to the button; OnClick wires it afterwards.
            var view = Button(menu, "DebugViewButton", "Hide\nDebug View", null, typeof(ToggleDebugView)).GetComponent<ToggleDebugView>();
            // Passing true also finds the label while the menu sits inactive under the prefab
            // holder. The label is the Text that Button just created.
            view.SenderText = view.GetComponentInChildren<Text>(true);
            OnClick(view, view.PerformToggle);
            var fade = Button(menu, "FadeToggleButton", "Fade\nDebug Toggle", null, typeof(FadeDebugToggle)).GetComponent<FadeDebugToggle>();
            // Must come after the line above, because it copies the reference that line set.
            fade.ToggleText = view.SenderText;
            fade.SenderText = fade.GetComponentInChildren<Text>(true);
            OnClick(fade, fade.PerformFadeToggle);

            var segments = ScreenTemplates.Ui(menu.transform, "TestSegments", typeof(TestSegmentSelection)).GetComponent<TestSegmentSelection>();
            // Each list gets one template button as its own child; it has an empty label and no
            // action.
            segments.Template = Button(segments.gameObject, "SegmentButton", string.Empty, null);
            Button(menu, "CreateLayoutButton", "Create Layout", segments.CreateNewLayout);
            var schemes = ScreenTemplates.Ui(menu.transform, "Schemes", typeof(ColorSchemeSelection)).GetComponent<ColorSchemeSelection>();
            schemes.Template = Button(schemes.gameObject, "SchemeButton", string.Empty, null);

            Button(menu, "CameraToggleButton", string.Empty, null, typeof(CameraToggle));
            Button(menu, "CameraSetupButton", "Camera Setup", null, typeof(ActivateCameraSetupButtons));
            var coins = Button(menu, "AddCoinsButton", "+{0}", null, typeof(AddCurrency)).GetComponent<AddCurrency>();
            // The add-coins button's AddCurrency component is given 1000 and its own Button.
            coins.Value = 1000;
            coins.Button = coins.GetComponent<Button>();
            var ads = Button(menu, "AdsButton", string.Empty, null, typeof(ToggleAds)).GetComponent<ToggleAds>();
            ads.Button = ads.GetComponent<Button>();
            OnClick(ads, ads.Toggle);
            // The only menu action taken from outside the menu: it calls the RunManager on the
            // debug object.
            Button(menu, "GodModeButton", "God Mode", run.ToggleGodMode);
            var skins = Button(menu, "SkinUnlockButton", string.Empty, null, typeof(SkinUnlockToggle)).GetComponent<SkinUnlockToggle>();
            skins.Button = skins.GetComponent<Button>();
            OnClick(skins, skins.Toggle);
            return menu;
        }

        /// <summary>
        /// Adds the button with any extra component types through ScreenTemplates.AddButton, then
        /// gives it a Text child named after the button plus "Text".
        /// </summary>
        private static GameObject Button(GameObject parent, string name, string label, UnityAction onClick, params Type[] components)
        {
            var button = ScreenTemplates.AddButton(parent, name, onClick, components);
            ScreenTemplates.Label<Text>(button, name + "Text", label);
            return button;
        }

        /// <summary>
        /// Requires a Button on the same GameObject as the component. Each call adds one more
        /// listener.
        /// </summary>
        private static void OnClick(Component button, UnityAction action)
        {
            button.GetComponent<Button>().onClick.AddListener(action);
        }

        /// <summary>
        /// Changes the object's name in place and returns the same object, so it can be used inside
        /// a collection initializer.
        /// </summary>
        private static GameObject Renamed(GameObject segment, string name)
        {
            segment.name = name;
            return segment;
        }
    }
}
