/*
 * Builds analytics event payloads as string-keyed dictionaries and sends them through LogDNA.Send.
 * Mission events are put together by chaining private extension methods, each adding fields read
 * from RunManager, the level list or PlayerPrefs. Segment and obstacle details are cached in
 * static fields and read only when a mission fails, so they must be recorded before MissionFailed
 * is called. Shop visits are queued rather than sent and go out as one batch through
 * SendVisitShopEvents, which then empties the queue.
 */
using HyperCasual.Runner;
using UnityEngine;
using Components = CoinRush.Components;
using HyperCasual.PsdkSupport;
using System.Collections.Generic;

namespace CoinRush.Logging
{
	public static class SendDeltaEvent
	{
		//segment 
		private static string obstacleName = string.Empty;
		/// <summary>
		/// These hold the last values given to LogSegmentsInfo and are never reset, so a failure
		/// reports whatever was recorded most recently, even from an earlier run.
		/// </summary>
		private static string segmentName = string.Empty;
		private static string lastSegmentName = string.Empty;
		private static int segmentNumber;
		//visitShopEvent
		private static string shopVisitResult = "nothing";
		private static string paymentType = "softCurrency";
		//List
		private static List<Dictionary<string, object>> visitShopEvents = new List<Dictionary<string, object>>();

		#region "Custom Log"
		/// <summary>
		/// gameTransaction
		/// </summary>
		public static void LogGameTransaction(string itemSpent, int amountSpent, string itemAcquire, int amountAcquire, int preAmount, string itemAcquireType)
		{
			// CurrentLevel is zero-based, so level 0 is reported as mission 1; this requires
			// RunManager.Instance to carry a LevelFunnelManager that has a LevelList.
			int currentLevel = CoinRush.Components.RunManager.Instance.GetComponent<Components.LevelFunnelManager>().LevelList.CurrentLevel + 1;
			Dictionary<string, object> parameters = new Dictionary<string, object>();

			parameters["missionID"] = currentLevel.ToString();
			parameters["itemSpent"] = itemSpent;
			parameters["amountSpent"] = amountSpent;
			parameters["itemAcquire"] = itemAcquire;
			parameters["amountAcquire"] = amountAcquire;
			parameters["precoinAmount"] = preAmount;
			parameters["itemAcquireType"] = itemAcquireType;

			// Unlike shop visits, a transaction is sent as soon as it is logged.
			LogDNA.Send("gameTransaction", parameters);
		}

		/// <summary>
		/// visitShop
		/// </summary>
		public static void LogVisitShop(string visitResult, string paymentType, int precoinAmount, int amountSpent, string itemAcquired, string buttonSource, string locationSource, string currencyName)
		{
			int currentLevel = CoinRush.Components.RunManager.Instance.GetComponent<Components.LevelFunnelManager>().LevelList.CurrentLevel + 1;
			Dictionary<string, object> parameters = new Dictionary<string, object>();

			parameters["missionID"] = currentLevel.ToString();
			parameters["visitResult"] = visitResult;
			parameters["paymentType"] = paymentType;
			parameters["precoinAmount"] = precoinAmount;
			parameters["amountSpent"] = amountSpent;
			parameters["itemAcquired"] = itemAcquired;
			parameters["buttonSource"] = buttonSource;
			parameters["locationSource"] = locationSource;
			parameters["currencyName"] = currencyName;

			// The event is only queued, but missionID is captured now, so a batch sent later still
			// reports the level the visit happened on.
			visitShopEvents.Add(parameters);
		}

		/// <summary>
		/// popUp -- PopupClosed
		/// </summary>
		public static void PopupClosed(string location, string result)
		{
			// One-based, as in the other events.
			int currentLevel = CoinRush.Components.RunManager.Instance.GetComponent<Components.LevelFunnelManager>().LevelList.CurrentLevel + 1;
			Dictionary<string, object> parameters = new Dictionary<string, object>();

			parameters["missionID"] = currentLevel.ToString();
			parameters["popUpLocation"] = location;
			parameters["popupResult"] = result;
			// The popup name is fixed, so every closed popup is reported as rateUs whatever its
			// location.
			parameters["popUpName"] = "rateUs";

			LogDNA.Send("popUp", parameters);
		}

		/// <summary>
		/// segment
		/// </summary>
		public static void LogSegmentsInfo(string lastActiveSeg, string preLastActiveSeg, int segmentIndex)
		{
			// Nothing is sent here; MissionFailed picks these values up through AddSegmentsInfo.
			segmentName = lastActiveSeg;
			lastSegmentName = preLastActiveSeg;
			segmentNumber = segmentIndex;
		}

		public static void LogObstacleInfo(string enemy)
		{
			// Stored for the next MissionFailed call, which reads it through AddObstacleInfo.
			obstacleName = enemy;
		}
		#endregion
		#region "Basic Log"
		public static void MissionCompleted()
		{
			// Completed and started events carry the same fields; only failures add segment and
			// obstacle details.
			Dictionary<string, object> parameters = new Dictionary<string, object>().AddMissionBase().AddMissionStartType().AddLevelScoreXP().AddSkinInfo();
			LogDNA.Send("missionCompleted", parameters);
		}

		public static void MissionFailed()
		{
			// Every step writes into the same dictionary from left to right, so if two steps used
			// the same key the later one would win.
			Dictionary<string, object> parameters = new Dictionary<string, object>().AddMissionBase().AddMissionStartType().AddLevelScoreXP().AddSegmentsInfo().AddObstacleInfo().AddSkinInfo();
			LogDNA.Send("missionFailed", parameters);
		}

		public static void MissionStarted(string segmentName = "")
		{
			Dictionary<string, object> parameters = new Dictionary<string, object>().AddMissionBase().AddMissionStartType().AddLevelScoreXP().AddSkinInfo();
			LogDNA.Send("missionStarted", parameters);
		}
		#endregion

		#region "Extension Method"
		//GetStartMissionTypeString
		private static Dictionary<string, object> AddMissionStartType(this Dictionary<string, object> data)
		{
			// Any start type other than Revive or Retry is reported as new.
			string type = "new";
			if (CoinRush.Components.RunManager.Instance.StartType == CoinRush.Enums.RunStartType.Revive)
			{
				type = "revive";
			}
			else if (CoinRush.Components.RunManager.Instance.StartType == CoinRush.Enums.RunStartType.Retry)
			{
				type = "retry";
			}
			data["missionStartedType"] = type;

			return data;
		}

		private static Dictionary<string, object> AddMissionBase(this Dictionary<string, object> data)
		{
			data["isTutorial"] = false;
			return data.AddMissionInfo();
		}
		/// <summary>
		/// Writes only missionID, whereas AddMissionInfo also copies the same one-based number into
		/// missionName.
		/// </summary>
		public static Dictionary<string, object> AddMissionId(this Dictionary<string, object> data)
		{
			int missionID = CoinRush.Components.RunManager.Instance.GetComponent<CoinRush.Components.LevelFunnelManager>().LevelList.CurrentLevel + 1;
			data["missionID"] = missionID.ToString();

			return data;
		}

		private static Dictionary<string, object> AddMissionInfo(this Dictionary<string, object> data)
		{
			int missionID = CoinRush.Components.RunManager.Instance.GetComponent<CoinRush.Components.LevelFunnelManager>().LevelList.CurrentLevel + 1;
			data["missionID"] = missionID.ToString();
			data["missionName"] = missionID.ToString();

			return data;
		}

		private static Dictionary<string, object> AddLevelScoreXP(this Dictionary<string, object> data)
		{
			//数据有误，赋值0
			data["userXP"] = 0;

			return data;
		}

		private static Dictionary<string, object> AddSegmentsInfo(this Dictionary<string, object> data)
		{
			data["segmentName"] = segmentName;
			data["lastSegmentName"] = lastSegmentName;
			// The index is stored zero-based and sent one-based: index 4 goes out as 5.
			data["segmentNumber"] = segmentNumber + 1;

			return data;
		}

		private static Dictionary<string, object> AddObstacleInfo(this Dictionary<string, object> data)
		{
			// A null passed to LogObstacleInfo is replaced here, so the event carries an empty
			// string instead of null.
			if (obstacleName == null)
			{
				obstacleName = string.Empty;
			}
			data["obstacleName"] = obstacleName;

			return data;
		}

		private static Dictionary<string, object> AddSkinInfo(this Dictionary<string, object> data)
		{
			// When no selected_screen key exists, a fixed skin name is reported instead.
			data["skinName"] = PlayerPrefs.HasKey("selected_screen") == true ? PlayerPrefs.GetString("selected_screen") : "NorsaNoMint";

			return data;
		}
		#endregion

		/// <summary>
		/// visitShop
		/// </summary>
		public static void SendVisitShopEvents()
		{
			// Queued events are sent in order and then cleared, so each one goes out once; an
			// empty queue sends nothing.
			for (int i = 0; i < visitShopEvents.Count; i++)
			{
				LogDNA.Send("visitShop", visitShopEvents[i]);
			}
			visitShopEvents.Clear();
		}

		/// <summary>
		/// Lets callers check whether a flush through SendVisitShopEvents has anything to send.
		/// </summary>
		public static bool HasVisitShopEventsPending()
		{
			return visitShopEvents.Count != 0;
		}

		private static class EventNames
		{
			public const string missionFailed = "missionFailed";
			public const string missionCompleted = "missionCompleted";
			public const string missionStarted = "missionStarted";
			public const string popUp = "popUp";
			public const string gameTransaction = "gameTransaction";
			public const string visitShop = "visitShop";
		}

		private static class EventParams
		{
			public const string isTutorial = "isTutorial";
			public const string missionID = "missionID";
			public const string missionName = "missionName";
			public const string missionStartedType = "missionStartedType";
			public const string userXP = "userXP";
			public const string popupLocation = "popUpLocation";
			public const string popupResult = "popupResult";
			public const string popupName = "popUpName";
			public const string segmentName = "segmentName";
			public const string segmentNumber = "segmentNumber";
			public const string lastSegmentName = "lastSegmentName";
			public const string obstacleName = "obstacleName";
			public const string skinName = "skinName";
			public const string itemSpent = "itemSpent";
			public const string amountSpent = "amountSpent";
			public const string itemAcquire = "itemAcquire";
			public const string amountAcquire = "amountAcquire";
			public const string itemAcquireType = "itemAcquireType";
			public const string visitResult = "visitResult";
			public const string paymentType = "paymentType";
			public const string precoinAmount = "precoinAmount";
			public const string itemAcquired = "itemAcquired";
			public const string buttonSource = "buttonSource";
			public const string locationSource = "locationSource";
			public const string currencyName = "currencyName";
		}
	}
}
