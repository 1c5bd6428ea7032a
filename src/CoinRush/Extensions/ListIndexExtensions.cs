/*
 * Returns a uniformly random valid index into a list, or -1 when the list is null or empty.
 */
using System.Collections.Generic;
using UnityEngine;
using HyperCasual.Extensions;

namespace CoinRush.Extensions
{
	public static class ListIndexExtensions
	{
		public static int GetRandomIndex<T>(this List<T> list)
		{
			if (list.IsNullOrEmpty())
				return -1;
			return Random.Range(0, list.Count);
		}
	}
}
