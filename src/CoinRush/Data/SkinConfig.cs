/*
 * Describes one skin asset and works out whether it is unlocked from PlayerPrefs keys, its default
 * flag and an unlock condition.
 */
using UnityEngine;

namespace CoinRush.Data
{
	[CreateAssetMenu(fileName = "Skin", menuName = "[Skins]/Skin")]
	public class SkinConfig : ScriptableObject
	{
		public string id;

		public string name;

		public bool isDefault;
		public ConditionData condition;
		public Sprite icon;

		public string modelResourcePath;
		public Mesh mesh;

		public Material material;
		public bool isDoubleSidedSkin;
		// skin不同级
		public bool isPremium;
		//是否解锁，如条件达到则解锁
		public bool Unlocked
		{
			get
			{
				// Checks run in priority order: the per-skin key, default skins, the global
				// unlock-all key, then premium skins stay locked while the rest follow
				// condition.DidComplete.
				if (PlayerPrefs.GetInt("skin_" + id, 0) == 1)
					return true;

				if (isDefault)
					return true;
				if (PlayerPrefs.HasKey("unlockedAllSkins") && PlayerPrefs.GetInt("unlockedAllSkins") == 1)
				{
					return true;
				}
				//局外解锁是VIP解锁
				if (isPremium)
					return false;
				return condition.DidComplete;
			}
			set
			{
				// skin未解锁，
				if (PlayerPrefs.GetInt("skin_" + id, 0) != 1)
				{
					// The achievement is reported only on a change from a stored locked value to
					// unlocked, so setting true again reports nothing.
					if (value)
					{
						AchievementsManager.ReportSkinUnlocked(isPremium);
					}
				}
				PlayerPrefs.SetInt("skin_" + id, value ? 1 : 0);
			}
		}
	}
}
