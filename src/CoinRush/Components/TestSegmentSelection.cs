/*
 * Builds the debug list of test segments. When testing segments are enabled, Awake hides the
 * template and clones it once per segment in the test package, giving each clone a
 * SegmentSelectionButton. CreateNewLayout rebuilds the level only if some segments are selected
 * and the level-completed menu is not showing.
 */
using System.Collections.Generic;
using CoinRush.Data;
using CoinRush.Utilities;
using HyperCasual.Extensions;
using UnityEngine;
using UnityEngine.UI;

namespace CoinRush.Components
{
	public class TestSegmentSelection : MonoBehaviour
	{
		public GameObject Template;
		public List<SegmentSelectionButton> Buttons;

		public RunManager Run { get { return RunManager.Instance; }	}

		public void CreateNewLayout() {
			var interfaceManager = Run.GetComponent<LevelInterfaceManager>();
			if (!interfaceManager.LevelCompletedMenu.activeSelf) {
				var layout = this.Run.GetComponent<LevelLayoutManager>();
				// An empty selection leaves the current layout unchanged.
				if (layout.TestIndexes.Count > 0) {
					DebugLevelRefresh.Perform();
				}
			}
		}

		public void Awake() {
			Template.SetActiveState(false);
			this.GenerateButtons();
		}

		void GenerateButtons() {
			Buttons = new List<SegmentSelectionButton>();
			var layout = Run.GetComponent<LevelLayoutManager>();
			if (layout.TestingSegmentsEnabled) {
				var parent = Template.transform.parent;
				var package = layout.TestPackage;
				for(int i = 0; i < package.Target.Segments.Count;i++) {
					GameObject segment = package.Target.Segments[i];
					var instance = GameObject.Instantiate(Template);
					instance.transform.SetParent(parent);
					instance.transform.SetLocalPositionZ(0);
					instance.transform.localScale = Template.transform.localScale;
					instance.SetActive(true);
					var component = instance.AddComponent<SegmentSelectionButton>();
					component.Initialize(i, segment);
					// Added after the button's own listener, so every label refreshes once the
					// selection has changed.
					instance.GetComponent<Button>().onClick.AddListener(this.HandleIndexChange);
					this.Buttons.Add(component);
				}
			}
		}

		void HandleIndexChange() {
			foreach(var item in Buttons) {
				item.RefreshText();
			}
		}


	}
}
