/*
 * Guards a level list before use, throwing NullReferenceException when the asset is null or holds
 * no levels, and otherwise returns it for chaining.
 */
using UnityEngine;
using HyperCasual.Extensions;
using CoinRush.Data;

namespace CoinRush.Extensions
{
	public static class LevelListValidateExtensions
	{
		public static LevelListData Validate(this LevelListData data)
		{
			if (data == null)
				throw new System.NullReferenceException("given level list is null");
			if (data.Levels.IsNullOrEmpty())
				throw new System.NullReferenceException(string.Format("no levels are set in given level list::{0}", data.name));
			return data;
		}
	}
}
