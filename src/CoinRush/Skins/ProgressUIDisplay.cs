/*
 * Shows a current/total pair as formatted text and as an image fill ratio, and reapplies the last
 * values whenever the object is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

namespace CoinRush.Skins
{
	public class ProgressUIDisplay : MonoBehaviour
	{
		public Text uiText;
		public Image fillImage;

		private int _total;
		private int _current;

		public string format = "{0}/{1}";
		private void OnEnable()
		{
			Set(_current,_total);
		}
		public void Set(int current,int total)
		{
			_total = total;
			_current = current;
			uiText.text = string.Format(format, current, total);
			// Multiplying by 1f forces float division, so 3 of 4 gives a fill of 0.75 instead of
			// 0.
			fillImage.fillAmount = (current*1f) / total;
		}
	}
}
