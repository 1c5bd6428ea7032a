/*
 * Shows debug text for the level name, the current segment and its position in the layout, and a
 * smoothed frame rate. Awake clears the texts. Run initialization and each segment entry fill the
 * level and segment fields, while the frame time is averaged in Update and shown in LateUpdate.
 */
using UnityEngine;
using UnityEngine.UI;

namespace CoinRush.Components
{
  public class LevelDebugDisplay : MonoBehaviour
  {
    public Text LevelNameDisplay;
    public Text SegmentNameDisplay;
    public Text SegmentCountDisplay;
    public Text FPSDisplay;

    public RunManager Run
    {
      get
      {
        return RunManager.Instance;
      }
    }

    public Coin Player
    {
      get
      {
        return Coin.Instance;
      }
    }

    public float DeltaTime { get; private set; }

    public void Awake()
    {
      LevelNameDisplay.text = string.Empty;
      SegmentNameDisplay.text = string.Empty;
      SegmentCountDisplay.text = string.Empty;
      FPSDisplay.text = string.Empty;
    }

    public void Start()
    {
      Run.RunInitialized += HandleRunInitialized;
      Run.EnteringSegment += HandleEnteringSegment;
    }

    private void HandleEnteringSegment(object sender, System.EventArgs args)
    {
      // A missing last segment, or one whose ToString gives "Segment", is shown as "StartSegment".
      string segmentName = RunManager.Instance.GetLastActiveSegment() != null ? RunManager.Instance.GetLastActiveSegment().ToString() : "StartSegment";
      segmentName = segmentName == "Segment" ? "StartSegment" : segmentName;

      SegmentNameDisplay.text = segmentName;
      var layoutManager = Run.GetComponent<LevelLayoutManager>();
      SegmentCountDisplay.text = string.Format("{0}/{1}", layoutManager.CurrentSegmentIndex, layoutManager.LayoutTemplate.Count);
    }

    private void HandleRunInitialized(object sender, System.EventArgs args)
    {
      var funnelManager = Run.GetComponent<LevelFunnelManager>();
      LevelNameDisplay.text = string.Format("{0}", funnelManager.LevelList.name);

      var layoutManager = Run.GetComponent<LevelLayoutManager>();
      string segmentName = RunManager.Instance.GetLastActiveSegment() != null ? RunManager.Instance.GetLastActiveSegment().ToString() : "StartSegment";
      segmentName = segmentName == "Segment" ? "StartSegment" : segmentName;

      SegmentNameDisplay.text = segmentName;
      // The counter starts at "1/" here, while segment entries show CurrentSegmentIndex as it is.
      SegmentCountDisplay.text = string.Format("1/{0}", layoutManager.LayoutTemplate.Count);
    }

    public void Update()
    {
      // Moving average weighted 0.1 toward the newest frame: from 0, a steady 0.016 s frame gives
      // 0.0016 after one frame and approaches 0.016 over many. Unscaled time keeps it independent
      // of timeScale.
      DeltaTime += (Time.unscaledDeltaTime - DeltaTime) * 0.1f;
    }

    public void LateUpdate()
    {
      float ms = DeltaTime * 1000.0f;
      // Before the first Update DeltaTime is 0, giving an infinite fps value; the format shows fps
      // ({1}) before ms ({0}).
      float fps = 1.0f / DeltaTime;
      FPSDisplay.text = string.Format("{1:0.}fps\n[{0:0.0}ms]", ms, fps);
    }
  }
}
