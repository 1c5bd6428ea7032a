using UnityEngine;
using CoinRush.Components;

namespace CoinRush.Extensions
{
	public static class EntityInitializeExtensions
	{
		/// <summary>
		/// gets all initializable components in children and invokes their initialize
		/// </summary>
		public static GameObject InitializeAll(this GameObject entity)
		{
			// Includes the entity itself and, by default, active children only.
			var initializables = entity.GetComponentsInChildren<IInitializable>();
			foreach (var initializable in initializables)
				initializable.Initialize();
			return entity;
		}
	}
}
