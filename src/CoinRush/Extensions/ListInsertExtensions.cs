/*
 * Adds an item at the end or at the start of a list in place and returns that same list so calls
 * can be chained.
 */
using System.Collections.Generic;

namespace CoinRush.Extensions
{
	public static class ListInsertExtensions
	{
		public static List<T> InsertLast<T>(this List<T> list, T target)
		{
			list.Insert(list.Count, target);
			return list;
		}

		public static List<T> InsertFirst<T>(this List<T> list, T target)
		{
			list.Insert(0, target);
			return list;
		}
	}
}
