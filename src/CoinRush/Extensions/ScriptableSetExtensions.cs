/*
 * Renames a ScriptableObject in place and returns it so calls can chain.
 */
using UnityEngine;

namespace CoinRush.Extensions
{
	public static class ScriptableSetExtensions
	{
		public static T SetName<T>(this T data, string value) where T : ScriptableObject
		{
			data.name = value;
			return data;
		}
	}
}
