/*
 * Debug button for one segment of the test package. Clicking it adds or removes its index in
 * LevelLayoutManager.TestIndexes and switches its colour between yellow (selected) and white. The
 * label shows the selection order in brackets. Initialize adds the click listener before
 * TestSegmentSelection adds its own, so the list changes before all labels are refreshed.
 */
using HyperCasual.Extensions;
using UnityEngine;
using UnityEngine.UI;

namespace CoinRush.Components
{
	public class SegmentSelectionButton : MonoBehaviour
	{
		public int Index;
		public GameObject Segment;

		public static RunManager Run { get{ return RunManager.Instance; } }

		public void OnEnable() {
			this.RefreshColor();
		}

		public SegmentSelectionButton Initialize(int index, GameObject segment) {
			this.name = segment.name;
			this.Index = index;
			this.Segment = segment;
			GetComponent<Button>().onClick.AddListener(HandleButtonClick);
			GetComponentInChildren<Text>().text = segment.name;
			this.RefreshColor();
			this.RefreshText();
			return this;
		}

		void HandleButtonClick() {
			var layout = Run.GetComponent<LevelLayoutManager>();
			if (layout.TestIndexes.Contains(this.Index)) {
				GetComponent<Image>().color = Color.white;
				layout.TestIndexes.Remove(this.Index);
			} else {
				GetComponent<Image>().color = Color.yellow;
				layout.TestIndexes.Add(this.Index);
			}
		}

		public void RefreshText() {
			LevelLayoutManager layout = Run.GetComponent<LevelLayoutManager>();
			// The bracket shows the position in TestIndexes, not the segment index: with [4, 1],
			// button 1 reads "Name [1]".
			string text = layout.TestIndexes.Contains(Index) ?
				string.Format("{0} [{1}]", this.Segment.name, layout.TestIndexes.IndexOf(this.Index)) :
				this.Segment.name;
			GetComponentInChildren<Text>().text = text;
		}

		void RefreshColor() {
			var layout = Run.GetComponent<LevelLayoutManager>();
			bool selected = layout.TestIndexes.Contains(Index);
			GetComponent<Image>().color = selected ? Color.yellow : Color.white;
		}

	}
}
