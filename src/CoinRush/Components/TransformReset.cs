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
		/// Its name matches Unity's editor Reset message, so the editor may also call it when the
		/// component is reset.
		/// </summary>
		public void Reset() {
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
