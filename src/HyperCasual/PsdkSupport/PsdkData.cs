using System;
using System.Collections.Generic;
using UnityEngine;

namespace HyperCasual.PsdkSupport
{
    /// <summary>
    /// PSDK settings: share texts, store link, the revive score threshold and the store ids of
    /// in-app items.
    /// </summary>
    [CreateAssetMenu(fileName = "PsdkData", menuName = "[PSDK]/Psdk Data")]
    public class PsdkData : ScriptableObject
    {
        public string shareSubject;
        public string shareBody;
        public string shareHeader;
        public string AppStoreUrl;
        public int reviveMinScoreRequirement;
        public List<InappItem> inappItems;

        /// <summary>
        /// An item with no entry is sold under its own id.
        /// </summary>
        public string GetInappStoreId(string itemId)
        {
            var item = inappItems.Find(entry => entry.itemId == itemId);
            return item != null ? item.storeId : itemId;
        }

        [Serializable]
        public class InappItem
        {
            public string itemId;
            public string storeId;
        }
    }
}
