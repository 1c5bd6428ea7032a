/*
 * Recolors a segment from a color scheme. Transforms tagged Floor get the floor material on their
 * own renderers only, while transforms tagged Enemy get the obstacle material on every renderer
 * beneath them.
 */
using CoinRush.Data;
using UnityEngine;

namespace CoinRush.Extensions
{
	public static class SegmentColorExtensions
	{
		public static Segment UpdateScheme(this Segment segment, ColorSchemeData scheme)
		{
			// GetComponentsInChildren also returns the segment's own transform, so a tag on the
			// root is matched as well.
			var transforms = segment.GetComponentsInChildren<Transform>();
			foreach (var transform in transforms)
			{
				if (transform.CompareTag("Floor"))
				{
					UpdateMaterial(transform, scheme.FloorMaterial);
				}
				if (transform.CompareTag("Enemy"))
				{
					UpdateChildMaterials(transform, scheme.ObstacleMaterial);
				}
			}
			return segment;
		}

		public static void UpdateChildMaterials(Transform target, Material material)
		{
			var renderers = target.GetComponentsInChildren<Renderer>();
			foreach (var renderer in renderers)
			{
				renderer.material = material;
			}
		}

		public static void UpdateMaterial(Transform target, Material material)
		{
			// GetComponents looks only at the transform itself, so the children of a Floor object
			// keep their materials.
			var renderers = target.GetComponents<Renderer>();
			foreach (var renderer in renderers)
			{
				renderer.material = material;
			}
		}
	}
}
