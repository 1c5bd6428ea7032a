/*
 * Forwards every pointer press on this object to the TouchDown event, then enables the sound
 * manager's effects source when one is assigned.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace CoinRush.Components
{
	/// <summary>
	/// Component to help track new touch input.
	/// </summary>
	public class OnTouchDown : MonoBehaviour, IPointerDownHandler {

		public UnityEvent TouchDown ;

		public void OnPointerDown(PointerEventData event_data)
		{
			Debug.Log("点击开始");
			TouchDown.Invoke();
			if(SoundManager.Instance.sfxSource != null){
				SoundManager.Instance.sfxSource.enabled = true;
			}
		}
	}
}
