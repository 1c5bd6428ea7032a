using UnityEngine;

namespace CoinRush.Components
{
	/// <summary>
	/// Restores a saved world position, rotation and local scale on demand.
	/// </summary>
	public class TransformReset : MonoBehaviour
	{
		public enum CachingType { SaveOnAwake,UseEditorValues }
		public Vector3 Position;
		public Vector3 Rotation;
		public Vector3 Scale;

		public CachingType Caching;

		/// <summary>
		/// Not named Reset: the editor sends that message when the component is added, while the
		/// saved pose is still zero.
		/// </summary>
		public void ResetToSaved() {
			transform.position = Position;
			transform.eulerAngles = Rotation;
			transform.localScale = Scale;
		}

		/// <summary>
		/// SaveOnAwake overwrites the inspector values with the pose at load time.
		/// </summary>
		public void Awake() {
			if (Caching == CachingType.SaveOnAwake) {
				this.Position = transform.position;
				this.Rotation = transform.eulerAngles;
				this.Scale = transform.localScale;
			}
		}
	}
}
